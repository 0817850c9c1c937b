/*
 * Implements IPaymentProvider by delegating: card payments go to ICardService, and Pix payment,
 * cancel and status go to IPixService. Each service's report is returned unchanged.
 */
using Talvobex.Core.Domain.Cancel.Interface;
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Domain.Status.Interface;
using Talvobex.Core.Helpers;
using Talvobex.Core.Service.Interface;
using Talvobex.Core.Transaction;
using Talvobex.Core.Transaction.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Talvobex.Core.Provider
{
    public class PaymentProvider : IPaymentProvider
    {
        private readonly ICardService _cardService;
        private readonly IPixService _pixService;

        public PaymentProvider(ICardService cardService, IPixService pixService)
        {
            _cardService = cardService;
            _pixService = pixService;
        }

        public IReportPartner Pay(IPaymentEntryCard entry) => _cardService.Payment(entry);

        /// <summary>
        /// The two Pay overloads are chosen at compile time by the entry's static type,
        /// IPaymentEntryCard or IPaymentEntryPix.
        /// </summary>
        public IReportPartnerPixPayment Pay(IPaymentEntryPix entry) => _pixService.Payment(entry);

        public IReportPartnerPixCancel Cancel(ICancelEntryPix entry) => _pixService.Cancel(entry);

        public IReportPartnerPixStatus Status(IStatusEntryPix entry) => _pixService.Status(entry);
    }
}
