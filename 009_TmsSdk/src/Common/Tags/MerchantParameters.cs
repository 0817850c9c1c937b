namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;

    /// <summary>
    /// Merchant data sent in the merchant configuration answer; every field is optional text.
    /// </summary>
    public sealed class MerchantParameters
    {
        /// <summary>
        /// The sale affiliation key.
        /// </summary>
        [XmlElement("Sak")]
        public string SaleAffiliationKey { get; set; }

        /// <summary>
        /// The address.
        /// </summary>
        [XmlElement("Adr")]
        public Address Address { get; set; }

        /// <summary>
        /// Corporate name of the legal entity.
        /// </summary>
        [XmlElement("CpnyNm")]
        public string CompanyName { get; set; }

        /// <summary>
        /// Legal Entity Number.
        /// <para/>
        /// CPNJ, in case of Brazil.
        /// </summary>
        [XmlElement("IdCd")]
        public string LegalIdentification { get; set; }
    }
}
