/*
 * Entry point for payments by kind. The Pay overloads pick Pix or card by entry type, while Cancel
 * and Status cover Pix only and return Pix-specific reports.
 */
using Talvobex.Core.Domain.Cancel.Interface;
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Domain.Status.Interface;
using Talvobex.Core.Transaction;
using Talvobex.Core.Transaction.Interfaces;

namespace Talvobex.Core.Provider
{
    public interface IPaymentProvider
    {
        IReportPartnerPixPayment Pay(IPaymentEntryPix entry);
        IReportPartner Pay(IPaymentEntryCard entry);
        IReportPartnerPixCancel Cancel(ICancelEntryPix entry);
        IReportPartnerPixStatus Status(IStatusEntryPix entry);
    }
}
