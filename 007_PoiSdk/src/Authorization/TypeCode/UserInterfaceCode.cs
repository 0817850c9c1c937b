/*
 * Maps display and receipt targets to XML codes; CardholderDisplay is zero, the default.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.TypeCode
{
    public enum UserInterfaceCode
    {
        [XmlEnum("CDSP")]
        CardholderDisplay,

        [XmlEnum("CRCP")]
        CardholderReceipt,

        [XmlEnum("MDSP")]
        MerchantDisplay,

        [XmlEnum("MRCP")]
        MerchantReceipt
    }
}
