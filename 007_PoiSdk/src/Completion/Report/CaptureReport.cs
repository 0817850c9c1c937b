/*
 * Derives the outcome of a capture from the request that was sent and the response that came back.
 * Every property is computed from these two references on each read, and nothing is cached.
 * Response-side members inspect rejection, completion or cancellation data, and request-side
 * members read the entry. A missing request or response turns into null, zero or false.
 */
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.Common.Base;
using Poi.Sdk.Common.Report;
using Poi.Sdk.Completion.Tag;
using Poi.Sdk.Rejection;
using System;

namespace Poi.Sdk.Completion.Report
{
    internal sealed class CaptureReport : ICaptureReport, IReportBase
    {
        private CapturenRequest Request { get; set; }
        private AbstractResponse Response { get; set; }

        /// <summary>
        /// Filled only for failures. A rejection gives the XmlEnum name of its reason; otherwise a
        /// completion reply gives the description of its transaction response. Success or a missing
        /// response gives null.
        /// </summary>
        public string ResponseCode
        {
            get
            {
                if (!WasSuccessful && Response != null)
                {
                    if (Response.RejectionData != null)
                    {
                        return Response.RejectionData.Reject.RejectReason.GetXmlEnumValue();
                    }

                    if (Response.CompletionData != null)
                    {
                        return EnumDescriptionAttribute.GetDescription(Response.CompletionData.CompletionAdviceResponse.Transaction.Response);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Rejection text takes priority. Otherwise the reason comes from the cancellation data,
        /// and a response with neither gives null.
        /// </summary>
        public string ResponseReason
        {
            get
            {
                if (!WasSuccessful && Response != null)
                {
                    if (Response.RejectionData != null)
                    {
                        return Response.RejectionData.Reject.AdditionalInformation;
                    }

                    if (Response.CancellationData != null)
                    {
                        return Response.CancellationData.CancellationResponse.TransactionResponse.AuthorisationResult.ResponseToAuthorisation.ResponseReason;
                    }
                }

                return null;
            }
        }

        public bool WasSuccessful
        {
            get
            {
                // Approved only when there is no rejection and the completion response is
                // Approved; a reply without completion data is not.
                if (Response != null && Response.RejectionData == null && Response.CompletionData?.CompletionAdviceResponse?.Transaction?.Response == Authorization.TypeCode.ResponseCode.Approved)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Calls GetAsIso20022RawXml on every read, because nothing is cached.
        /// </summary>
        public string XmlRequest
        {
            get
            {
                if (Request == null)
                {
                    return null;
                }

                return Request.GetAsIso20022RawXml();
            }
        }

        public string XmlResponse
        {
            get
            {
                if (Response == null)
                {
                    return null;
                }

                return Response.GetAsIso20022RawXml();
            }
        }

        /// <summary>
        /// The four entry getters that follow return null or 0 when no request was given, and
        /// otherwise read Request.Entry directly.
        /// </summary>
        public string SaleAffiliationKey
        {
            get
            {
                if (Request == null)
                    return null;

                return Request.Entry.SaleAffiliationKey;
            }
        }

        public string AcquirerTransactionKey
        {
            get
            {
                if (Request == null)
                    return null;

                return Request.Entry.AcquirerTransactionKey;
            }
        }

        public decimal Amount
        {
            get
            {
                if (Request == null)
                    return 0;

                return Request.Entry.Amount;
            }
        }

        public string InitiatorTransactionKey
        {
            get
            {
                if (Request == null)
                    return null;

                return Request.Entry.InitiatorTransactionKey;
            }
        }
        public string Enconding { get; set; }

        /// <summary>
        /// Returns the entry's EMV data itself, mapping an empty string to null.
        /// </summary>
        public string IssuerScriptResult
        {
            get
            {
                if (string.IsNullOrEmpty(Request?.Entry?.EmvData))
                {
                    return null;
                }
                
                return Request.Entry.EmvData;
            }
        }

        /// <summary>
        /// It has no setter and the constructor does not assign it, so it always reads 0.
        /// </summary>
        public long NetworkConnOnItfTime { get; }

        /// <summary>
        /// Accepts a null request or response, because the getters check both before use.
        /// </summary>
        public CaptureReport(CapturenRequest request, AbstractResponse response)
        {
            Request = request;
            Response = response;
        }
    }
}
