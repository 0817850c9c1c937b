/*
 * The Bal element of a transaction response, holding one decimal Amt value.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class Balance
    {
        [XmlElement("Amt")]
        public decimal Amount { get; set; }
    }
}
