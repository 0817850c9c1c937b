/*
 * Carries the caller's capture input, which CaptureSpecification checks and CapturenRequest copies
 * into the completion advice.
 */
namespace Poi.Sdk.Completion.Entry
{
    public sealed class CaptureEntry
    {

        public string SaleAffiliationKey { get; set; }
        public string AcquirerTransactionKey { get; set; }
        public decimal Amount { get; set; }
        public string InitiatorTransactionKey { get; set; }
        /// <summary>
        /// These three setters are internal, so only code in this assembly can set CompanyName,
        /// CaptureTransactionReference and EmvData.
        /// </summary>
        public string CompanyName { get; internal set; }
        public string ShortNamePartner { get; set; }
        public string ModuleAcquirerVersion { get; set; }
        public string CaptureTransactionReference { get; internal set; }
        public string EmvData { get; internal set; }
    }
}
