namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;

    /// <summary>
    /// The Management Plan Status Report message provides a POI system’s!!id=IA002227 location and information with regard to:
    /// </summary>
    public sealed class StatusReportData
    {
        /// <summary>
        /// Characteristics of a message.
        /// </summary>
        [XmlElement("Hdr")]
        public Header Header { get; set; }

        /// <summary>
        /// Status Report Body
        /// </summary>
        [XmlElement("StsRpt")]
        public StatusReportBody StatusReport { get; set; }
    }
}
