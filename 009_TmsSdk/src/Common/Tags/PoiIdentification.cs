namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;
    using TypeCodes;

    public sealed class PoiIdentification
    {
        /// <summary>
        /// The identification.
        /// </summary>
        [XmlElement("Id")]
        public string Identification { get; set; }
        [XmlIgnore]
        public bool IdentificationSpecified => !string.IsNullOrEmpty(Identification);

        /// <summary>
        /// The type of the id.
        /// </summary>
        [XmlElement("Tp")]
        public PartyTypeCode Type { get; set; }
        /// <summary>
        /// Undefined stands for not set; such types are not written.
        /// </summary>
        [XmlIgnore]
        public bool TypeSpecified => Type != PartyTypeCode.Undefined;

        /// <summary>
        /// The issuer of the id.
        /// </summary>
        [XmlElement("Issr")]
        public PartyTypeCode Issuer { get; set; }
        /// <summary>
        /// Without XmlIgnore this property can appear in the XML itself as an element.
        /// </summary>
        public bool IssuerSpecified => Issuer != PartyTypeCode.Undefined;

        /// <summary>
        /// The short name.
        /// </summary>
        [XmlElement("ShrtNm")]
        public string ShortName { get; set; }
        [XmlIgnore]
        public bool ShortNameSpecified => !string.IsNullOrEmpty(ShortName);
    }
}
