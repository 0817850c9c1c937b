/*
 * Reports desktop host facts from System.Environment; memory and drive usage always come back
 * null.
 */
using System;
using Talvobex.CrossPlatform;

namespace Talvobex.Platform.Desktop
{
    public sealed class DesktopPlatformInfo : IPlatformInfo
    {
        public bool? IsUserInteractive => (Environment.UserInteractive);
        public string OperationSystemName => (Environment.OSVersion.ToString());
        public string OperationSystemVersion => Environment.OSVersion.Version.ToString();
        public uint ProcessorCount => (uint)(Environment.ProcessorCount);
        /// <summary>
        /// Reflects the operating system's bitness, not the process's.
        /// </summary>
        public string Architecture => (Environment.Is64BitOperatingSystem ? "x64" : "x86");
        public uint? MemoryInUsePercentage => null;
        public uint? DriveStorageInUsePercentage => null;
    }
}
