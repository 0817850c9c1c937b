/*
 * Identifies the transaction being cancelled. Each request variant fills one of the two keys.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Cancellation.Tag
{
    [XmlRoot(ElementName = "OrgnlTx")]
    public sealed class OriginalTransaction
    {
        [XmlElement("RcptTxId")]
        public string RecipientTransactionIdentification { get; set; }
        
        [XmlElement("InitrTxId")]
        public string InitiatorTransactionIdentification { get; set; }
    }
}
