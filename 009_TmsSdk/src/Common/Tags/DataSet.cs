namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;

    /// <summary>
    /// Format of all own application data, application profiles, application parameters, security keys, etc.
    /// </summary>
    public sealed class DataSet
    {
        /// <summary>
        /// Identifies the data structure.
        /// </summary>
        [XmlElement("Id")]
        public DataSetIdentification Identification { get; set; }

        /// <summary>
        /// Specifies the number of times that this data set has been either modified or repeated for identification purpose only (Optional).
        /// </summary>
        [XmlElement("SeqCntr")]
        public string SequenceCounter { get; set; }
        /// <summary>
        /// An empty counter is omitted from the XML rather than written as an empty element.
        /// </summary>
        [XmlIgnore]
        public bool SequenceCounterSpecified => !string.IsNullOrEmpty(SequenceCounter);

        /// <summary>
        /// The content.
        /// </summary>
        [XmlElement("Cntt")]
        public Content Content { get; set; }
    }
}
