/*
 * Options bound from the Settings section, both at startup and on each Pix request.
 */
namespace AutoTEF.Service.Common.Settings
{
    public class ProductionSettings
    {
        public const string SectionName = "Settings";

        public bool IsSandbox { get; set; }
        public bool IsItg { get; set; }

        public string ClientPixId { get; set; } = string.Empty;
        public string ClientPixCertificationPath { get; set; } = string.Empty;
        public string ClientPixName { get; set; } = string.Empty;
        /// <summary>
        /// True only when both the Pix id and the certificate path are non-empty. For example, an
        /// id with an empty path gives false, and the name is not checked.
        /// </summary>
        public bool HasPix => !string.IsNullOrEmpty(ClientPixId) && !string.IsNullOrEmpty(ClientPixCertificationPath);
        public bool IsPdv { get; set; }
        public bool HasSplit { get; set; }
        public string HostUri { get; set; }
    }
}
