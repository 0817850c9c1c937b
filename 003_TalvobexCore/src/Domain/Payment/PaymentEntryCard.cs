/*
 * Describes a card payment whose amount, product, installment and voucher flag are fixed at
 * creation through Create. Create rejects non-positive amounts and builds the InstallmentCard.
 * Splits are added afterwards one at a time through AddSplit, which keeps each recipient unique
 * and allows at most one liable recipient.
 */
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Domain.Payment.Type;
using Talvobex.Core.Exceptions.Domain;
using Poi.Sdk.Common.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talvobex.Core.Domain.Payment
{
    public sealed class PaymentEntryCard : IPaymentEntryCard
    {
        /// <summary>
        /// The only mutable state. SplitPayments exposes this same list read-only, so splits added
        /// later show up there.
        /// </summary>
        List<SplitPaymentCard> _splitPaymentCards = new List<SplitPaymentCard>();
        private PaymentEntryCard()
        { }
        private PaymentEntryCard(decimal amount, ProductCardType productCardType, InstallmentCard installmentCard, bool isRestrictedSaleVoucher)
        {
            this.Amount = amount;
            this.ProductCard = productCardType;
            this.Installment = installmentCard;
            this.IsRestrictedSaleVoucher = isRestrictedSaleVoucher;
        }

        public ProductCardType ProductCard { get; }
        public InstallmentCard Installment { get; }
        public bool IsRestrictedSaleVoucher { get; }
        public decimal Amount { get; }

        public IReadOnlyList<SplitPaymentCard> SplitPayments => _splitPaymentCards;

        /// <summary>
        /// The duplicate-recipient check runs first. Adding "A" twice throws, and so does adding
        /// "B" as liable after a liable "A". Recipients are compared with string ==, so two null
        /// identifications also count as duplicates. partialAmount and the fee flags are stored
        /// unchecked.
        /// </summary>
        public void AddSplit(string recipientIdentification, int partialAmount, SplitType splitType = SplitType.Percentage, bool liable = false, bool chargeProcessingFee = false, bool chargeRemainderFee = false)
        {
            if (_splitPaymentCards.Any(x => x.RecipientIdentification == recipientIdentification))
            {
                throw new Exception("Identificação de recebedor já incluido");
            }
            // A non-liable split can always follow a liable one; only a second liable split is
            // refused.
            if (_splitPaymentCards.Any(x => x.Liable) && liable)
            {
                throw new Exception("Ja foi inclu");
            }
            _splitPaymentCards.Add(SplitPaymentCard.Create(recipientIdentification, partialAmount, splitType, liable, chargeProcessingFee, chargeRemainderFee));
        }
        /// <summary>
        /// With only an amount, the payment uses Undefined installment and product types and one
        /// payment. An amount of 0 or less throws AmountNotEqualOrLessThanZeroException before any
        /// object is built.
        /// </summary>
        public static IPaymentEntryCard Create(decimal amount, InstallmentCardType installmentCardType = InstallmentCardType.Undefined, int totalNumberOfPayments = 1, ProductCardType productCardType = ProductCardType.Undefined, bool IsRestrictedSaleVoucher = false)
        {

            if (amount <= decimal.Zero)
            {
                throw new AmountNotEqualOrLessThanZeroException();
            }

            InstallmentCard installmentCard = InstallmentCard.Create(installmentCardType, totalNumberOfPayments);

            return new PaymentEntryCard(amount, productCardType, installmentCard, IsRestrictedSaleVoucher);
        }
    }
}
