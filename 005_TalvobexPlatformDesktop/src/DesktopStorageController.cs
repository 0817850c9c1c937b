/*
 * Maps file operations onto System.IO.File and returns raw streams.
 */
using System.IO;
using Talvobex.CrossPlatform;

namespace Talvobex.Platform.Desktop
{
    public class DesktopStorageController : IStorageController
    {
        /// <summary>
        /// Appends only when asked to and the file exists; otherwise it creates or truncates the
        /// file. Only the StreamWriter's underlying stream is returned, so writes skip its text
        /// encoding.
        /// </summary>
        public Stream CreateFile(string Path, bool Append = true)
        {
            if (Append && File.Exists(Path))
            {
                return File.AppendText(Path).BaseStream;
            }

            return File.CreateText(Path).BaseStream;
        }

        public Stream OpenFile(string Path)
        {
            return File.OpenRead(Path);
        }

        public bool FileExist(string Path)
        {
            return File.Exists(Path);
        }
    }
}
