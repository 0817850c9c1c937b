namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;
    using TypeCodes;

    public sealed class DataSetIdentification
    {
        /// <summary>
        /// Identification of the data set.
        /// <para/>
        /// (Optional - Default will be used if not specified).
        /// </summary>
        [XmlElement("Id")]
        public string Identification { get; set; }

        /// <summary>
        /// Category of the data set.
        /// </summary>
        [XmlElement("Tp")]
        public DataSetCategoryCode Type { get; set; }

        /// <summary>
        /// Version of data set category.
        /// <para/>
        /// (Optional - Default will be used if not specified).
        /// </summary>
        [XmlElement("Vrsn")]
        public string Version { get; set; }

        /// <summary>
        /// Date and time when the data set was created (Optional).
        /// </summary>
        [XmlElement("CreDtTm")]
        public string CreationDateTime { get; set; }

        /// <summary>
        /// Name of the data set.
        /// <para/>
        /// (Optional - Default will be used if not specified).
        /// </summary>
        [XmlElement("Nm")]
        public string Name { get; set; }
        /// <summary>
        /// Empty optional strings are omitted so the host can apply its defaults.
        /// </summary>
        [XmlIgnore]
        public bool IdentificationSpecified => !string.IsNullOrEmpty(Identification);
        [XmlIgnore]
        public bool VersionSpecified => !string.IsNullOrEmpty(Version);
        [XmlIgnore]
        public bool NameSpecified => !string.IsNullOrEmpty(Name);
        [XmlIgnore]
        public bool CreationDateTimeSpecified => !string.IsNullOrEmpty(CreationDateTime);
    }
}
