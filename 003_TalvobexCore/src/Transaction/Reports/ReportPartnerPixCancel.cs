/*
 * Exposes the outcome of a Pix cancellation either from the SDK's GiveBackPixReport or, when there
 * is no report, from the cancel entry plus a response code and reason supplied by the caller. Each
 * property reads the report first and falls back to the entry or the stored strings;
 * WasSuccessfull is false for any instance built from an entry.
 */
using Talvobex.Core.Domain.Cancel.Interface;
using Talvobex.Core.Transaction.Interfaces;
using Pix.Sdk.Report;

namespace Talvobex.Core.Transaction.Reports;

public class ReportPartnerPixCancel : IReportPartnerPixCancel
{
    private readonly GiveBackPixReport? _report;
    
    private readonly ICancelEntryPix? _entry;

    private string? _responseCode;
    private string? _responseReason;

    public ReportPartnerPixCancel(GiveBackPixReport report)
    {
        _report = report;
    }

    public ReportPartnerPixCancel(ICancelEntryPix entry, string? responseCode, string? responseReason)
    {
        _entry = entry;
        _responseCode = responseCode;
        _responseReason = responseReason;
    }
    
    public string? ResponseCode => _report?.ResponseCode ?? _responseCode;

    public string? ResponseReason => _report?.ResponseReason ?? _responseReason;

    public bool WasSuccessfull => _report?.WasSuccessful ?? false;

    public string TransactionId => _report?.TransactionId ?? _entry!.TransactionId;
    public string EndTwoEndIdentification => _report?.EndTwoEndIdentification ?? _entry!.EndTwoEnd;
    public decimal Amount => _report?.Amount ?? _entry!.Amount;
}
