/*
 * Maps the cancellation response body. It has the response environment with card and identifiers,
 * the transaction response with result and balance, and the transaction with keys and amount.
 */
using System.Xml.Serialization;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Common.Tag;

namespace Poi.Sdk.Cancellation.Tag
{
    public sealed class CancellationTransactionResponse
    {
        [XmlElement("Envt")]
        public EnvironmentResponse Environment { get; set; }

        [XmlElement("TxRspn")]
        public TransactionResponseData TransactionResponse { get; set; }

        [XmlElement("Tx")]
        public Transaction Transaction { get; set; }

        public CancellationTransactionResponse() { }
    }
}
