/*
 * Exposes the result of creating a Pix charge, preferring the SDK's CreatePixReport and otherwise
 * falling back to the payment entry with a default error code and reason. Instances built from an
 * entry report failure, empty QR code data and an empty TransactionId, and a calendar made on the
 * spot.
 */
using System;
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Transaction.Interfaces;
using Pix.Sdk.Report;
using Pix.Sdk.Services.Structure;

namespace Talvobex.Core.Transaction.Reports;

public sealed class ReportPartnerPixPayment : IReportPartnerPixPayment
{
    private readonly CreatePixReport? _report;
    
    private readonly IPaymentEntryPix? _entry;

    private string? _responseCode;
    private string? _responseReason;

    public ReportPartnerPixPayment(CreatePixReport report)
    {
        _report = report;
    }

    public ReportPartnerPixPayment(IPaymentEntryPix entry, string responseCode = "G999",
        string responseReason = "Unspecified error")
    {
        _entry = entry;
        _responseCode = responseCode;
        _responseReason = responseReason;
    }
    public string ResponseCode => _report?.ResponseCode ?? _responseCode;

    public string ResponseReason => _report?.ResponseReason ?? _responseReason;

    public bool WasSuccessfull => _report?.WasSuccessful ?? false;
    
    /// <summary>
    /// The fallback calendar is created anew on each read, stamped with the current local time and
    /// an Expiration of 900.
    /// </summary>
    public CalendarStructure Calendar => _report?.Calendar ?? new CalendarStructure()
    {
        CreatedIn = DateTime.Now.ToString(),
        Expiration = 900,
    };
    
    public string QrCodeImage => _report?.QrCodeImage ?? string.Empty;
    
    public string QrCodeContent => _report?.QrCodeContent ?? string.Empty;
    /// <summary>
    /// Goes through a string: the fallback is formatted with DateTime.Now.ToString and parsed back
    /// in the current culture, so sub-second precision is lost.
    /// </summary>
    public DateTime CreatedIn => DateTime.Parse(_report?.CreatedIn ?? DateTime.Now.ToString());
    
    public decimal Amount => _report?.Amount ?? _entry!.Amount;
        
    public string TransactionId => _report?.TransactionId ?? string.Empty;
}
