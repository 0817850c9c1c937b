namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;

    /// <summary>
    /// Identifies a component by item number, provider, model and optional serial number.
    /// </summary>
    public sealed class PoiComponentIdentification
    {
        /// <summary>
        /// Model number as specified by vendor (may be either alpha or numerical).
        /// </summary>
        [XmlElement("ItmNb")]
        public string ItemNumber { get; set; }

        /// <summary>
        /// Identification of the provider of the component.
        /// </summary>
        [XmlElement("PrvdrId")]
        public string ProviderIdentification { get; set; }

        /// <summary>
        /// Model number as specified by vendor (may be either alpha or numerical).
        /// </summary>
        [XmlElement("Id")]
        public string Model { get; set; }

        /// <summary>
        /// The serial number (Optional).
        /// </summary>
        [XmlElement("SrlNb")]
        public string SerialNumber { get; set; }
        /// <summary>
        /// An empty serial number is not serialized.
        /// </summary>
        [XmlIgnore]
        public bool SerialNumberSpecified => !string.IsNullOrEmpty(SerialNumber);
    }
}
