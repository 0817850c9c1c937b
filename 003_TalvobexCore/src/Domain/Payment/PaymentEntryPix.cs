/*
 * Describes a Pix payment by amount, key, account and optional message. The full constructor
 * stores the values and then runs PaymentPixSpecification against the finished object. Any value
 * IsSatisfiedBy returns is ignored, so only an exception from it can stop construction. The empty
 * constructor skips that check.
 */
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Exceptions.Domain;
using Talvobex.Core.Specification;
using System.Collections.Generic;

namespace Talvobex.Core.Domain.Payment
{
    public sealed class PaymentEntryPix : IPaymentEntryPix
    {
        /// <summary>
        /// Starts as an empty dictionary, not null, and stays settable after construction.
        /// </summary>
        public Dictionary<string, string> AdditionalInformation { get; set; } = new Dictionary<string, string>();

        public PaymentEntryPix()
        {

        }
        public PaymentEntryPix(decimal amount, string pixKey, string accountId, string pixMessage = null)
        {
            PixKey = pixKey;
            PixMessage = pixMessage;
            Amount = amount;
            AccountId = accountId;

            var specification = new PaymentPixSpecification();
            specification.IsSatisfiedBy(this);
        }

        public string PixKey { get; }

        public string PixMessage { get; }

        public decimal Amount { get; }
        public string AccountId { get; }

        /// <summary>
        /// Same as calling the full constructor, so the specification runs here too.
        /// </summary>
        public static IPaymentEntryPix Create(decimal amount, string keyPix, string accountId, string message = null)
        {
            return new PaymentEntryPix(amount, keyPix, accountId, message);
        }
    }
}
