/*
 * Attribute that stores a version string exactly as given, with none of the format check the pack
 * version attribute applies.
 */
using System;

namespace Talvobex.CrossPlatform.VersionAttribute
{
    public class AbecsKernelVersionAttribute : Attribute
    {
        public string Version { get; private set; }

        public AbecsKernelVersionAttribute(string version)
        {
            Version = version;
        }
    }
}
