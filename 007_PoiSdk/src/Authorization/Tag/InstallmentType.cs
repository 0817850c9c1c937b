/*
 * Says who grants installments, serialized as XML codes. SetInitialTransactionData uses None when
 * no installment is given.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public enum InstallmentType
    {
        [XmlEnum("Undefined")]
        Undefined = 0,

        [XmlEnum("NONE")]
        None = 1,

        [XmlEnum("MCHT")]
        Merchant = 2,

        [XmlEnum("ISSR")]
        Issuer = 3
    }
}
