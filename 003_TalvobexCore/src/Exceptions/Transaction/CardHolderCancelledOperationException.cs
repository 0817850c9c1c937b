/*
 * Exception carrying "[PP0013] : PIN not read because cardholder cancelled the transaction." as
 * its message.
 */
using Talvobex.Core.Exceptions;
using System;

namespace Talvobex.Core.Exceptions.Transaction
{
    public class CardHolderCancelledOperationException : Exception
    {

        public CardHolderCancelledOperationException()
            : base(MessagesExceptions.Transactions.Payment.CARD_HOLDER_CANCELLED_OPERATION)
        { }

    }

}
