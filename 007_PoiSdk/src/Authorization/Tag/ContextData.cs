/*
 * The Cntxt element, wrapping the payment context that CreateContext fills from card data.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class ContextData
    {
        [XmlElement("PmtCntxt")]
        public PaymentContextData PaymentContext { get; set; }
    }
}
