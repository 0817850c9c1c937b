/*
 * Defines coded error messages and the shared catalogue that exception classes pass to their base
 * constructors. MessageErrors pairs a code with a text and turns into "[code] : text" wherever a
 * string is expected. MessagesExceptions groups static instances by area in nested classes, such
 * as Domain.Payment and Transactions.Payment. Banking holds no messages yet.
 */
namespace Talvobex.Core.Exceptions
{
    public class MessageErrors
    {
        string _code;
        string _message;

        public MessageErrors(string code, string message)
        {
            _code = code;
            _message = message;
        }

        /// <summary>
        /// This lets a MessageErrors go straight into Exception(string). A null instance throws
        /// NullReferenceException here, because ToString is called on it.
        /// </summary>
        public static implicit operator string(MessageErrors messageErrors)
        {
            return messageErrors.ToString();
        }

        public override string ToString()
        {
            // For example, ("ET0001", "Param Amount cannot be equal or Less than 0") gives
            // "[ET0001] : Param Amount cannot be equal or Less than 0".
            return "[" + _code + "] : " + _message;
        }
    }

    /// <summary>
    /// Nested classes serve only as grouping. Every message is a static readonly field, so the
    /// public constructors are never needed to read them.
    /// </summary>
    internal class MessagesExceptions
    {

        public MessagesExceptions()
        {
        }

        public class Domain
        {
            public Domain()
            {
            }

            public class Payment
            {
                public Payment()
                {
                }

                /// <summary>
                /// The ET codes cover domain validation of amount and Pix key.
                /// </summary>
                public static readonly MessageErrors AMOUNT_NOT_EQUAL_OR_LESS_ZERO = new MessageErrors("ET0001", "Param Amount cannot be equal or Less than 0");
                public static readonly MessageErrors PIXKEY_NULL_OR_EMPTY = new MessageErrors("ET0002", "Param PixKey cannot be null or empty");
                public static readonly MessageErrors PIXKEY_ELEVEN_CHARACTERS = new MessageErrors("ET0003", "Param PixKey cannot be less than 11 characters");
            }
        }

        public class Transactions
        {

            public Transactions()
            {
            }

            public class Payment
            {
                public Payment()
                {
                }

                /// <summary>
                /// The same G004 code also appears as a literal in
                /// CardMismatchException.RespondeCode.
                /// </summary>
                public static readonly MessageErrors DIFFERENT_CARD_USED_IN_THE_TRANSACTION = new MessageErrors("G004", "To cancel, use the same card as the one for the transaction");
                public static readonly MessageErrors CARD_HOLDER_CANCELLED_OPERATION = new MessageErrors("PP0013", "PIN not read because cardholder cancelled the transaction.");
            }
        }

        public class Banking
        {
            public Banking()
            {
            }
        }

    }

}
