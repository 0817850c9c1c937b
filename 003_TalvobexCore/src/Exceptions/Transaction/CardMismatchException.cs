/*
 * Exception for a cancellation made with a different card, carrying code G004 both in its message
 * and in RespondeCode.
 */
using Talvobex.Core.Exceptions;
using System;

namespace Talvobex.Core.Exceptions.Transaction
{
    public class CardMismatchException : Exception
    {
        public string RespondeCode = "G004";
        public CardMismatchException()
            : base(MessagesExceptions.Transactions.Payment.DIFFERENT_CARD_USED_IN_THE_TRANSACTION)
        { }

    }


}
