/*
 * Pix status result: the partner response plus a list of EndTwoEnd identifiers, the payment
 * status, an expiry flag and date, the transaction identifier and the receipt.
 */
using System;
using System.Collections.Generic;
using Talvobex.Core.Receipt;
using Talvobex.Core.Transaction.Enums;

namespace Talvobex.Core.Transaction.Interfaces
{
    public interface IReportPartnerPixStatus : IReportPartner
    {
        List<string> EndTwoEndIdentification { get; }
        StatusPayment StatusPaymentPix { get; }
        string TransactionId { get; }
        bool IsExpired { get; }
        DateTime ExpirationDate { get; }
        IPaperReceiptPix Receipt { get; }
    }
}
