/*
 * Holds the XML root element name and the URN strings for the request and response message types.
 * These are const, so their values are compiled into each caller, and any change needs those
 * callers rebuilt.
 */
namespace Poi.Sdk.Common.Const
{
    public struct XmlHeader
    {
        public const string TagDocument = "Document";

        /// <summary>
        /// Request and response URNs come in pairs for authorisation, cancellation, completion
        /// advice and status report; rejection has only one.
        /// </summary>
        public const string TagAuthorization = "urn:AcceptorAuthorisationRequestV02.1";

        public const string TagAuthorizationResponse = "urn:AcceptorAuthorisationResponseV02.1";

        public const string TagCancellation = "urn:AcceptorCancellationRequestV02.1";

        public const string TagCancellationResponse = "urn:AcceptorCancellationResponseV02.1";

        public const string TagCompletionAdvice = "urn:AcceptorCompletionAdviceV02.1";

        public const string TagCompletionAdviceResponse = "urn:AcceptorCompletionAdviceResponseV02.1";

        public const string TagTransactionStatusReport = "urn:AcceptorTransactionStatusReportRequestV02.1";

        public const string TagTransactionStatusReportResponse = "urn:AcceptorTransactionStatusReportResponseV02.1";

        public const string TagRejection = "urn:AcceptorRejectionV02.1";
    }
}
