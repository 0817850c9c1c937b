/*
 * Maps a SaleCntxt element holding the sale identification and sale reference number as plain
 * strings.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Completion.Tag
{
    [XmlRoot(ElementName = "SaleCntxt")]
    public sealed class SaleContext
    {
        [XmlElement("SaleId")]
        public string SaleIdentification { get; set; }

        [XmlElement("SaleRefNb")]
        public string SaleReferenceNumber { get; set; }
    }
}
