/*
 * Builds the cancellation request that points at the original transaction by the acquirer's key.
 * The base constructor builds the message from the entry first. This class then writes
 * AcquirerTransactionKey into the original transaction's RcptTxId element. That path needs the
 * nested objects the base constructor made.
 */
using System.Xml.Serialization;
using Poi.Sdk.Common.Base;
using Poi.Sdk.Cancellation.Entry;
using Poi.Sdk.Authorization.Entry;

namespace Poi.Sdk.Cancellation
{
    [XmlRoot(ElementName = "Document", Namespace = "urn:AcceptorCancellationRequestV02.1", IsNullable = false)]
    public sealed class CancellationAtkRequest : AbstractCancellationRequest
    {
        public CancellationAtkRequest() : base() { }

        public CancellationAtkRequest(CancellationEntry entry) : base(entry)
        {
            this.Data.CancellationRequest.Transaction.OriginalTransaction.RecipientTransactionIdentification = entry.AcquirerTransactionKey;
        }
    }
}
