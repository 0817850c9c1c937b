namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;

    /// <summary>
    /// Wraps the identification of a data set that active applications are expected to support.
    /// </summary>
    public sealed class DataSetRequired
    {
        /// <summary>
        /// Identification of the data set.
        /// <para/>
        /// (Optional - Default will be used if not specified).
        /// </summary>
        [XmlElement("Id")]
        public DataSetIdentification Identification { get; set; }
    }
}
