/*
 * Wraps one management-plan request and its response and answers questions about the outcome. A
 * reply counts as successful only when it has no RejectionData. When it succeeds, the four version
 * properties each look for the first plan action whose data-set name matches exactly and return
 * its version, or null if none matches. When it fails, ResponseCode and ResponseReason expose the
 * rejection, and they fall back to Undefined and null otherwise. The XML properties return the raw
 * ISO 20022 text of each side for logging or inspection.
 */
using System;
using System.Linq;
using Tms.Sdk.Common.Base;
using Tms.Sdk.Common.Tags.TypeCodes;
using Tms.Sdk.interfaces;

namespace Tms.Sdk.ManagementPlan.Report
{
    internal sealed class ManagementPlanReport : IManagementPlanReport, IReport
    {
        /// <summary>
        /// Null if no AIDS action is present. The name match is exact and case-sensitive.
        /// </summary>
        public string AidVersion =>
            WasSuccessful
                ? Response.Data.ManagementPlanReplacement.DataSet.Content.Action
                    .Where(v => v.DataSetIdentification.Name.Equals("AIDS"))
                    .FirstOrDefault()?.DataSetIdentification.Version
                : null;

        /// <summary>
        /// Same lookup as AidVersion for BINS; if the plan repeats a name, only the first action
        /// counts.
        /// </summary>
        public string BinRangeVersion =>
            WasSuccessful
                ? Response.Data.ManagementPlanReplacement.DataSet.Content.Action
                    .Where(v => v.DataSetIdentification.Name.Equals("BINS"))
                    .FirstOrDefault()?.DataSetIdentification.Version
                : null;

        public string CapkVersion =>
            WasSuccessful
                ? Response.Data.ManagementPlanReplacement.DataSet.Content.Action
                    .Where(v => v.DataSetIdentification.Name.Equals("CAPKS"))
                    .FirstOrDefault()?.DataSetIdentification.Version
                : null;

        public string CardBrandVersion =>
            WasSuccessful
                ? Response.Data.ManagementPlanReplacement.DataSet.Content.Action
                    .Where(v => v.DataSetIdentification.Name.Equals("CARDBRANDS"))
                    .FirstOrDefault()?.DataSetIdentification.Version
                : null;

        /// <summary>
        /// Returns Undefined whenever the request succeeded, so check WasSuccessful before treating
        /// this as an error code.
        /// </summary>
        public Common.Tags.TypeCodes.TmsRejectReasonCode ResponseCode =>
            !WasSuccessful && Response != null ? Response.RejectionData.Reject.RejectReason : TmsRejectReasonCode.Undefined;

        public string ResponseReason =>
            !WasSuccessful && Response != null ? Response.RejectionData.Reject.AdditionalInformation : null;

        /// <summary>
        /// True for any response without RejectionData, whatever the plan contains.
        /// </summary>
        public bool WasSuccessful => Response.RejectionData != null ? false : true;

        public string XmlRequest => Request == null ? null : Request.GetAsIso20022RawXml();

        public string XmlResponse => Response == null ? null : Response.GetAsIso20022RawXml();

        private ManagementPlanRequest Request { get; set; }

        private Common.Base.AbstractResponse Response { get; set; }

        /// <summary>
        /// The report keeps references to the request and response and reads them on each property
        /// access, nothing is cached.
        /// </summary>
        public ManagementPlanReport(ManagementPlanRequest request, Common.Base.AbstractResponse response)
        {
            Request = request;
            Response = response;
        }
    }
}
