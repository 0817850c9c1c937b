using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.TypeCode
{
    /// <summary>
    /// Account the card is charged on. Undefined is value 0, which is not written to the XML.
    /// </summary>
    public enum AccountType
    {
        Undefined,

        [XmlEnum("DFLT")]
        Default,

        [XmlEnum("CRDT")]
        Credit,

        [XmlEnum("DBIT")]
        Debit,

        [XmlEnum("SVNG")]
        Savings,

        [XmlEnum("CHCK")]
        CheckingAccount,

        [XmlEnum("VCHR")]
        Voucher
    }
}
