/*
 * Shared XML shape for acceptor responses. It has one property per response kind, each bound to
 * its own element, so reading a document fills only the property whose element is present and
 * leaves the others null. Subclasses supply the root element and namespace.
 */
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Completion.Tag;
using Poi.Sdk.Rejection;
using System.Xml.Serialization;
using Tms.Sdk.Common.Base;
using Transaction = Poi.Sdk.TransactionStatus.Tag;

namespace Poi.Sdk.Common.Base
{
	public abstract class AbstractResponse : AbstractSerializableIso20022, IResponse
	{		
		[XmlElement("AccptrAuthstnRspn")]
		public AcceptorAuthorisationResponseData AuthorisationData { get; set; }

		[XmlElement("AccptrCxlRspn")]
        public Cancellation.Tag.AcceptorCancellationResponseData CancellationData { get; set; }

		[XmlElement("AccptrCmpltnAdvcRspn")]
		public AcceptorCompletionAdviceResponseData CompletionData { get; set; }

		[XmlElement("AccptrTxStsRptRspn")]
		public Transaction.AcceptorTransactionStatusReportResponseData TransactionData { get; set; }

		[XmlElement("AccptrRjctn")]
		public AcceptorRejectionData RejectionData { get; set; }
	}
}
