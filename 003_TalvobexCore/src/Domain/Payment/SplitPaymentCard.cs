/*
 * One recipient's share of a card payment, immutable after Create. This class checks nothing.
 * Uniqueness of RecipientIdentification and the single-liable rule come from
 * PaymentEntryCard.AddSplit, which is the path that builds these. PartialAmount is an int stored
 * next to SplitType, and AddSplit passes Percentage as the default type. The fee flags and Liable
 * are copied through unchanged.
 */
using Poi.Sdk.Common.Tag;

namespace Talvobex.Core.Domain.Payment
{
    public class SplitPaymentCard
    {
        private SplitPaymentCard()
        { }
        private SplitPaymentCard(string recipientIdentification, int partialAmount, SplitType splitType, bool liable, bool chargeProcessingFee, bool chargeRemainderFee)
        {
            this.RecipientIdentification = recipientIdentification;
            this.PartialAmount = partialAmount;
            this.SplitType = splitType;
            this.Liable = liable;
            this.ChargeProcessingFee = chargeProcessingFee;
            this.ChargeRemainderFee = chargeRemainderFee;
        }
        public string RecipientIdentification { get; }
        public int PartialAmount { get; }
        public SplitType SplitType { get; }
        public bool Liable { get; }
        public bool ChargeProcessingFee { get; }
        public bool ChargeRemainderFee { get; }

        public static SplitPaymentCard Create(string recipientIdentification, int partialAmount, SplitType splitType, bool liable, bool chargeProcessingFee, bool chargeRemainderFee)
        {
            return new SplitPaymentCard(recipientIdentification, partialAmount, splitType, liable, chargeProcessingFee, chargeRemainderFee);
        }
    }
}
