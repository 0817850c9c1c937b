/*
 * Pix payment result: the partner response plus calendar data, transaction identifier, amount,
 * creation time, and the QR code content and image strings.
 */
using System;
using Pix.Sdk.Services.Structure;

namespace Talvobex.Core.Transaction.Interfaces
{
    public interface IReportPartnerPixPayment : IReportPartner
    {
        CalendarStructure Calendar { get; }
        string TransactionId { get; }
        decimal Amount { get; }
        DateTime CreatedIn { get; }
        string QrCodeContent { get; }
        string QrCodeImage { get; }
    }
}
