/*
 * Installment type and payment count. Debit or missing input yields type None with zero payments.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class Installment
    {
        [XmlElement("InstlmtTp")]
        public InstallmentType Type { get; set; }
        [XmlElement("TtlNbOfPmts")]
        public int TotalNumberOfPayments { get; set; }
    }
}
