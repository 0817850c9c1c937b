/*
 * Pix service contract that joins payment, cancellation and status operations, each typed with its
 * Pix entry and partner report, and declares no members of its own.
 */
using Talvobex.Core.Domain.Cancel.Interface;
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Domain.Status.Interface;
using Talvobex.Core.Transaction.Interfaces;

namespace Talvobex.Core.Service.Interface
{
    public interface IPixService
      : IPaymentService<IPaymentEntryPix, IReportPartnerPixPayment>,
        ICancelService<ICancelEntryPix, IReportPartnerPixCancel>,
        IStatusService<IStatusEntryPix, IReportPartnerPixStatus>
    {
    }
}
