/*
 * Exception whose message is the formatted ET0001 text, thrown by PaymentEntryCard.Create for
 * amounts of zero or less.
 */
using Talvobex.Core.Exceptions;
using System;

namespace Talvobex.Core.Exceptions.Domain
{
    public class AmountNotEqualOrLessThanZeroException : Exception
    {
        public AmountNotEqualOrLessThanZeroException()
            : base(MessagesExceptions.Domain.Payment.AMOUNT_NOT_EQUAL_OR_LESS_ZERO)
        { }
    }
}
