namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;

    public sealed class Header
    {
        /// <summary>
        /// Also used with an offset suffix to build the signed timestamp, so changing it changes
        /// signatures.
        /// </summary>
        internal const string DateTimePattern = "yyyy-MM-ddTHH:mm:ss";

        /// <summary>
        /// Identifies the version of the acceptor system XML Norm. For this version must always be 2.0
        /// </summary>
        [XmlElement("FrmtVrsn")]
        public string FormatVersion { get; set; }

        /// <summary>
        /// Unique Identification of the exchange.
        /// <para/>
        /// Maximum 35 Chars.
        /// </summary>
        [XmlElement("XchgId")]
        public string ExchangeIdentification { get; set; }
        /// <summary>
        /// An empty exchange id is left out of the message.
        /// </summary>
        [XmlIgnore]
        public bool ExchangeIdentificationSpecified => !string.IsNullOrEmpty(ExchangeIdentification);

        /// <summary>
        /// Characteristic Date and Time of message.
        /// </summary>
        [XmlElement("CreDtTm")]
        public string CreationDateTime { get; set; }
    }
}
