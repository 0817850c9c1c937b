/*
 * Adds Pix operations to the card authorizer contract: a Pix payment, its cancellation and a
 * status query, each taking an entry and returning a partner report.
 */
using Talvobex.Core.Transaction.Interfaces;
using Talvobex.Core.Domain.Cancel.Interface;
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Domain.Status.Interface;

namespace Talvobex.Core.Authorization
{
    public interface IAuthorizer : ICardPaymentAuthorizer
    {
        IReportPartnerPixPayment Authorize(IPaymentEntryPix entry);
        IReportPartnerPixCancel Cancel(ICancelEntryPix entry);
        IReportPartnerPixStatus Status(IStatusEntryPix entry);
    }
}
