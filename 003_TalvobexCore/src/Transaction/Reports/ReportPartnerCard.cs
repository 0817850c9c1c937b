using Poi.Sdk.Authorization.Report;

namespace Talvobex.Core.Transaction.Reports
{
    /// <summary>
    /// The outcome of a card authorisation, as the partner sees it.
    /// </summary>
    internal sealed class ReportPartnerCard : IReportPartner
    {
        private readonly IAuthorizationReport _report;

        public ReportPartnerCard(IAuthorizationReport report)
        {
            _report = report;
        }

        public string ResponseCode => _report.ResponseCode;

        public string ResponseReason => _report.ResponseReason;

        public bool WasSuccessfull => _report.WasSuccessful;
    }
}
