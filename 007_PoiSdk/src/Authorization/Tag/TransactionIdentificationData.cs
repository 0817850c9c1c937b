/*
 * Transaction identification. CreateTransaction writes local time as yyyy-MM-ddTHH:mm:ss into
 * TxDtTm and an empty TxRef.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class TransactionIdentificationData
    {
        [XmlElement("TxDtTm")]
        public string TransactionDateTime { get; set; }

        [XmlElement("TxRef")]
        public string TransactionReference { get; set; }
    }
}
