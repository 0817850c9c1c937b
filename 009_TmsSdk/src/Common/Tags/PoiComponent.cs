namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;
    using TypeCodes;

    /// <summary>
    /// Describes one component of the point of interaction inside a data set's content.
    /// </summary>
    public sealed class PoiComponent
    {
        /// <summary>
        /// Type of the component.
        /// </summary>
        [XmlElement("Tp")]
        public PoiComponentTypeCode Type { get; set; }

        /// <summary>
        /// Identification of the component.
        /// </summary>
        [XmlElement("Id")]
        public PoiComponentIdentification Identification { get; set; }

        /// <summary>
        /// Identifies the status of a component.
        /// </summary>
        [XmlElement("Sts")]
        public StatusData Status { get; set; }

        /// <summary>
        /// Identification of the aspects of a standard used to evaluate a component.
        /// </summary>
        [XmlElement("StdCmplc")]
        public StandardCompliance StandardCompliance { get; set; }
    }
}
