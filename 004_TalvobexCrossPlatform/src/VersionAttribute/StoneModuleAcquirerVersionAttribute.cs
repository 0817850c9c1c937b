/*
 * Attribute holding a version string as given; unlike the pack version attribute, its constructor
 * accepts any value.
 */
using System;

namespace Talvobex.CrossPlatform.VersionAttribute
{
    public class StoneModuleAcquirerVersionAttribute : Attribute
    {
        public string Version { get; private set; }

        public StoneModuleAcquirerVersionAttribute(string version)
        {
            Version = version;
        }
    }
}
