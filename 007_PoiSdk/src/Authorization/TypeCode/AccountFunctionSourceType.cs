/*
 * Maps how an account is funded to XML codes; Undefined is zero, the default, and has no XmlEnum.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.TypeCode
{
    public enum AccountFunctionSourceType
    {
        Undefined,
        [XmlEnum("Debit")]
        Debit,

        [XmlEnum("Credit")]
        Credit,

        [XmlEnum("Prepaid")]
        Prepaid
    }
}
