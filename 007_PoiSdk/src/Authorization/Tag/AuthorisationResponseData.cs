/*
 * Response body under AuthstnRspn, holding the environment, the transaction element and the TxRspn
 * block with the result, actions and balance.
 */
using Poi.Sdk.Common.Tag;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class AuthorisationResponseData
    {
        [XmlElement("Envt")]
        public EnvironmentResponse Environment { get; set; }

        [XmlElement("Tx")]
        public Transaction Transaction { get; set; }

        [XmlElement("TxRspn")]
        public TransactionResponseData TransactionResponse { get; set; }
    }
}
