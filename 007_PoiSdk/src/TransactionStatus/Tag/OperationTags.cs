/*
 * XML shapes for one transaction in a status report: a Summary of totals, dates and per-operation
 * states, plus records for the authorization, each capture and each cancellation with its response
 * and reason. Amounts and dates are plain strings, so the writer does all formatting; only states,
 * currency, installments and account type are typed.
 */
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.TransactionStatus.TypeCode;

namespace Poi.Sdk.TransactionStatus.Tag
{
    /// <summary>
    /// Totals and state of one reported transaction. Element names are the property names;
    /// amounts use "." as decimal separator.
    /// </summary>
    public sealed class Summary
    {
        public string RcptTxId { get; set; }
        public string InitrTxId { get; set; }
        public string AcqrrDtTm { get; set; }
        public string LclDtTm { get; set; }
        public string FrstCaptrDtTm { get; set; }
        public string FrstCxlDtTm { get; set; }
        public string TtlOrgnlAmt { get; set; }
        public string TtlAuthrsdAmt { get; set; }
        public string TtlCaptrdAmt { get; set; }
        public string TtlCancAmt { get; set; }
        public OperationStatusEnum AuthrsdSts { get; set; }
        public OperationStatusEnum CaptrdSts { get; set; }
        public OperationStatusEnum CancSts { get; set; }
        /// <summary>
        /// Currency is an integer code, so any leading zero of a numeric code is not kept.
        /// </summary>
        public int Ccy { get; set; }
        public string MrchntShrtNm { get; set; }
        public string MrchntCtgyCd { get; set; }
        public InstallmentTransaction Instlmt { get; set; }
        public AccountType AcctTp { get; set; }
    }

    /// <summary>
    /// These three class names collide with types in other POI namespaces, which is why the
    /// Authorizer imports them under Status aliases.
    /// </summary>
    public sealed class Authorization
    {
        public string RcptOprId { get; set; }
        public string OrgnlAmt { get; set; }
        public string AcqrrDtTm { get; set; }
        public ResponseCode Rspn { get; set; }
        public string RspnRsn { get; set; }
    }

    public sealed class Capture
    {
        public ResponseCode Rspn { get; set; }
        public string RspnRsn { get; set; }
    }

    public sealed class Cancellation
    {
        public string Amt { get; set; }
        public ResponseCode Rspn { get; set; }
        public string RspnRsn { get; set; }
    }
}
