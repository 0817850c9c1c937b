/*
 * Builds the cancellation request that points at the original transaction by the initiator's key.
 * After the base constructor has filled the message from the entry, the entry's
 * InitiatorTransactionKey goes into the InitrTxId element. The serialized root and namespace match
 * the acquirer-key variant.
 */
using System.Xml.Serialization;
using Poi.Sdk.Cancellation.Entry;
using Poi.Sdk.Common.Base;

namespace Poi.Sdk.Cancellation
{
    [XmlRoot(ElementName = "Document", Namespace = "urn:AcceptorCancellationRequestV02.1", IsNullable = false)]
    public sealed class CancellationItkRequest : AbstractCancellationRequest
    {
        public CancellationItkRequest() : base() { }

        public CancellationItkRequest(CancellationEntry entry) : base(entry)
        {
            this.Data.CancellationRequest.Transaction.OriginalTransaction.InitiatorTransactionIdentification = entry.InitiatorTransactionKey;
        }
    }
}
