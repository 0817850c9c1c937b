/*
 * Card operations in one contract: payment and cancel through the generic service interfaces,
 * using card or base cancel entries and plain partner reports, plus reversal and capture.
 */
using Talvobex.Core.Domain.Capture.Interface;
using Talvobex.Core.Domain.Cancel.Interface;
using Talvobex.Core.Domain.Reversal.Interface;
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Transaction;

namespace Talvobex.Core.Service.Interface
{
    public interface ICardService
      : IPaymentService<IPaymentEntryCard, IReportPartner>,
        IService,
        ICancelService<ICancelEntry, IReportPartner>
    {
        IReportPartner Reversal(IReversalEntry entry);
        IReportPartner Capture(ICaptureEntry entry);
    }
}
