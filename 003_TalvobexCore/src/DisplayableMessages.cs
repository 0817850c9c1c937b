/*
 * Holds the texts shown on the pinpad display, with each settable property starting at its
 * matching Default constant.
 */
namespace Talvobex.Core
{
    public class DisplayableMessages
    {
        /// <summary>
        /// Every property starts at its default, so callers set only the texts they want to change.
        /// DeviceProvider builds a default instance when a caller passes none.
        /// </summary>
        public DisplayableMessages()
        {
            InitializationMessage = DefaultInitializationMessage;
            ApprovedMessage = DefaultApprovedMessage;
            DeclinedMessage = DefaultDeclinedMessage;
            MainLabel = DefaultMainLabel;
            ProcessingMessage = DefaultProcessingMessage;
            CreditLabel = DefaultCreditLabel;
            DebitLabel = DefaultDebitLabel;
            TransactionTypeMenuLabel = DefaultTransactionTypeMenuLabel;
            RemoveCard = DefaultRemoveCard;
        }

        public string InitializationMessage { get; set; }
        public string ApprovedMessage { get; set; }
        public string DeclinedMessage { get; set; }
        public string MainLabel { get; set; }
        public string ProcessingMessage { get; set; }
        public string CreditLabel { get; set; }
        public string DebitLabel { get; set; }
        public string TransactionTypeMenuLabel { get; set; }
        public string RemoveCard { get; set; }

        /// <summary>
        /// Being const, these values are compiled into the code that uses them and can also be used
        /// directly, as ActivateAndGetPaymentProvider does with DefaultMainLabel.
        /// </summary>
        public const string DefaultInitializationMessage = "Iniciando...";
        public const string DefaultApprovedMessage = "APROVADO";
        public const string DefaultDeclinedMessage = "NEGADO";
        public const string DefaultMainLabel = "Exemplo|TEF";
        public const string DefaultProcessingMessage = "Processando...";
        public const string DefaultCreditLabel = "CREDITO";
        public const string DefaultDebitLabel = "DEBITO";
        public const string DefaultTransactionTypeMenuLabel = "SELECIONE";
        public const string DefaultRemoveCard = "RETIRE O CARTAO";
    }
}
