/*
 * Attribute for the pack version string, which must be a name, one whitespace character and a
 * dotted version. The constructor validates before storing, so a malformed value throws
 * InvalidOperationException when the attribute is constructed.
 */
using System;
using System.Text.RegularExpressions;

namespace Talvobex.CrossPlatform.VersionAttribute
{
    public class TalvobexPackVersionAttribute : Attribute
    {
        public string Version { get; private set; }

        public string VersionFormatRegex = @"([a-zA-Z]){1,32}\s(\d+\.\d+\.\d+(\.\d{1,4})?)";

        public TalvobexPackVersionAttribute(string version)
        {
            ValidateVersion(version);
            Version = version;
        }

        private void ValidateVersion(string version)
        {
            Regex regex = new Regex(VersionFormatRegex);
            // A null version makes Match throw ArgumentNullException before the format check is
            // reached.
            var match = regex.Match(version);

            // The regex is unanchored, so the whole-string comparison rejects partial matches.
            // "Pack 1.2.3 beta" matches only "Pack 1.2.3" and throws. A name of 33 letters matches
            // from its second letter and fails the same way.
            if (!match.Success || match.Value != version)
            {
                throw new InvalidOperationException("Invalid format for MicroPosPackVersion.");
            }        
        }
    }
}
