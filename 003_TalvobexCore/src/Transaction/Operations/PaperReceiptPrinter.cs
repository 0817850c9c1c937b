/*
 * Prints card-payment receipts on the pinpad printer reached through the authorizer's
 * PinpadFacade. Every public entry point goes through the three-argument Print, which validates
 * the receipt data and then prints the requested copy. After a merchant copy, it asks on the
 * pinpad keyboard whether to print a customer copy. A single copy is printed by showing a status
 * message, appending the header and body lines, calling Printer.Print and restoring the main
 * display label. The authorizer is the only state, and it supplies the display, keyboard, printer,
 * messages and merchant data.
 */
using System;
using Poi.Sdk.Authorization;
using Poi.Sdk.Authorization.Report;
using Pinpad.Sdk.Model;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;

namespace Talvobex.Core.Transaction.Operations
{
    internal sealed class PaperReceiptPrinter
    {
        private ICardPaymentAuthorizer Authorizer { get; set; }

        /// <summary>
        /// A null authorizer is rejected here, so every later call can use Authorizer without
        /// checking.
        /// </summary>
        public PaperReceiptPrinter(ICardPaymentAuthorizer authorizer)
        {
            if (authorizer == null)
            {
                throw new ArgumentNullException("authorizer");
            }

            this.Authorizer = authorizer;
        }

        /// <summary>
        /// Print approved transaction receipt..
        /// </summary>
        internal bool Print(IAuthorizationReport approvedTransaction, Tms.Sdk.interfaces.IActivationReport merchant)
        {
            // Returns false without touching the display when the pinpad has no printer or the
            // report carries no receipt. Otherwise it prints as a first-time merchant copy, so the
            // customer-copy prompt follows.
            if (!this.Authorizer.PinpadFacade.Printer.IsSupported) return false;
            if (approvedTransaction.Receipt != null)
            {
                return this.Print(approvedTransaction.Receipt, false, false);
            }
            return false;
        }

        public bool Print(IPaperReceipt receiptData)
        {
            // Reprint path: it starts with the merchant copy, marks the header as a reprint and
            // then offers the customer copy.
            return this.Print(receiptData, false, true);
        }

        /// <summary>
        /// Print receipt..
        /// </summary>
        internal bool Print(IPaperReceipt receiptData, bool isClientReceipt, bool isReprint)
        {
            // Validate throws before anything is shown or printed, so bad data leaves the display
            // and printer untouched.
            this.Validate(receiptData);
            // The copy asked for prints first; after a merchant copy the customer copy is offered.
            bool succes = this.PrintReceipt(receiptData, isClientReceipt, isReprint);
            // If the first copy fails, the result is false and no prompt is shown. When a customer
            // copy is printed, its result replaces the first one.
            if (!succes) return false;
            if (!isClientReceipt && this.AskForClientReceipt())
                succes = this.PrintReceipt(receiptData, true, isReprint);
            return succes;
        }

        /// <summary>
        /// Print receipt..
        /// </summary>
        private bool PrintReceipt(IPaperReceipt receiptData, bool isClientReceipt, bool isReprint)
        {
            this.Authorizer.PinpadFacade.Display.ShowMessage("IMPRIMINDO...", null);
            this.PrintReceiptHeader(receiptData, isClientReceipt, isReprint);
            this.PrintReceiptBody(receiptData, isClientReceipt);
            // The header and body lines appended just above are sent by this call. Its result is
            // returned after the display goes back to the main label.
            bool succes = this.Authorizer.PinpadFacade.Printer.Print();
            this.Authorizer.PinpadFacade.Display.ShowMessage(this.Authorizer.PinpadMessages.MainLabel, string.Empty);
            return succes;
        }

        private bool AskForClientReceipt()
        {
            this.Authorizer.PinpadFacade.Display.ShowMessage("IMPRIMIR", "VIA CLIENTE?");
            // Blocks until Key1 or Enter is pressed and ignores every other key. Key1 means yes
            // and Enter means no.
            PinpadKeyCode key;
            do
            {
                key = this.Authorizer.PinpadFacade.Keyboard.GetKey();
            }
            while (key != PinpadKeyCode.Key1 && key != PinpadKeyCode.Enter);
            this.Authorizer.PinpadFacade.Display.ShowMessage(this.Authorizer.PinpadMessages.MainLabel, string.Empty);
            return key == PinpadKeyCode.Key1;
        }

        /// <summary>
        /// Print receipt header..
        /// </summary>
        private void PrintReceiptHeader(IPaperReceipt receiptData, bool isClientReceipt, bool isReprint)
        {
            string receiptStatus;
            if (isClientReceipt)
                receiptStatus = "Via Cliente";
            else
                receiptStatus = "Via Estabelecimento";

            string informationAboutType;
            // Debit, savings and checking accounts read as debit; anything else is credit, split by whether an
            // installment type applies.
            if (receiptData.TransactionType.Value is AccountType.Debit or AccountType.Savings or AccountType.CheckingAccount)
                informationAboutType = " - DEBITO A VISTA";
            else if (receiptData.InstallmentType is InstallmentType.None)
                informationAboutType = " - CREDITO A VISTA";
            else
                informationAboutType = " - CREDITO PARCELADO";

            // Example: a credit brand with no installment type gets the line "<BrandName> -
            // CREDITO A VISTA" under the copy label.
            this.Authorizer.PinpadFacade.Printer.AddLogo()
                    .AppendLine(PrinterAlignmentCode.Center, PrinterFontSize.Tiny, "Credenciadora Exemplo")
                    .AppendLine(PrinterAlignmentCode.Center, PrinterFontSize.Tiny, receiptStatus)
                    .AppendLine(PrinterAlignmentCode.Center, PrinterFontSize.Small, "{0}{1}", receiptData.BrandName, informationAboutType)
                    .AppendLine(PrinterAlignmentCode.Center, PrinterFontSize.Small, receiptData.MaskedPrimaryAccountNumber);
            // Reprints get a separator and a "REIMPRESSAO" line after the masked card number.
            if (isReprint)
                this.Authorizer.PinpadFacade.Printer.AddSeparator()
                        .AppendLine(PrinterAlignmentCode.Center, PrinterFontSize.Medium, "REIMPRESSAO");
        }

        /// <summary>
        ///  Print receipt body...
        /// </summary>
        private void PrintReceiptBody(IPaperReceipt receiptData, bool printClientData)
        {
            // The company name and identity code come from the authorizer's merchant, not from the
            // receipt. The transaction date and time are printed with the default ToString format.
            this.Authorizer.PinpadFacade.Printer.AddSeparator()
                .AppendLine(PrinterAlignmentCode.Center, PrinterFontSize.Small, this.Authorizer.Merchant.CompanyName)
                .AppendLine(PrinterAlignmentCode.Left, PrinterFontSize.Tiny, "CNPJ: {0}", this.Authorizer.Merchant.IdentityCode)
                .AppendLine(PrinterAlignmentCode.Left, PrinterFontSize.Tiny, "AID: {0} - ARQC: {1}", receiptData.Aid, receiptData.Arqc)
                .AppendLine(PrinterAlignmentCode.Left, PrinterFontSize.Tiny, "ITK: {0}", receiptData.InitiatorTransactionKey)
                .AppendLine(PrinterAlignmentCode.Left, PrinterFontSize.Tiny, "StoneId: {0}", receiptData.AcquirerTransactionKey)
                .AppendLine(PrinterAlignmentCode.Left, PrinterFontSize.Tiny, "Sistema: {0}", receiptData.SystemSpecifications)
                .AppendLine(PrinterAlignmentCode.Left, PrinterFontSize.Tiny, "EC: {0}", receiptData.ZenvaNia)
                .AppendLine(PrinterAlignmentCode.Left, PrinterFontSize.Small, receiptData.TransactionDateTime.ToString())
                .AddSeparator();
            // The cardholder line appears only when the name is non-empty. The amount follows,
            // formatted with two decimals, so 25 prints as "Valor: R$ 25.00" under the current
            // number format.
            if (!string.IsNullOrEmpty(receiptData.CardholderName))
                this.Authorizer.PinpadFacade.Printer.AppendLine(PrinterAlignmentCode.Left, PrinterFontSize.Small, receiptData.CardholderName);
            this.Authorizer.PinpadFacade.Printer.AppendLine(PrinterAlignmentCode.Left, PrinterFontSize.Medium, "Valor: R$ {0:N2}", receiptData.Amount);
            if (printClientData)
            {
                // The available balance appears only on the customer copy and only when it has a
                // value.
                if (receiptData.AvailableBalance.HasValue)
                    this.Authorizer.PinpadFacade.Printer.AppendLine(PrinterAlignmentCode.Right, PrinterFontSize.Small, "Saldo: R$ {0:N2}", receiptData.AvailableBalance.Value);
            }
        }

        /// <summary>
        /// Validate data from receipt..
        /// </summary>
        private void Validate(IPaperReceipt receiptData)
        {
            // Checks run in order and the first failure throws. The null checks and missing
            // strings raise argument exceptions.
            if (receiptData == null)
            {
                throw new ArgumentNullException("receiptData");
            }

            if (string.IsNullOrEmpty(receiptData.AcquirerTransactionKey))
            {
                throw new ArgumentException("AcquirerTransactionKey is null or empty.");
            }

            if (string.IsNullOrEmpty(receiptData.Aid))
            {
                throw new ArgumentException("Aid is null or empty.");
            }

            if (string.IsNullOrEmpty(receiptData.Arqc))
            {
                throw new ArgumentException("Arqc is null or empty.");
            }

            if (string.IsNullOrEmpty(receiptData.BrandName))
            {
                throw new ArgumentException("BrandName is null or empty.");
            }

            if (string.IsNullOrEmpty(receiptData.MaskedPrimaryAccountNumber))
            {
                throw new ArgumentException("MaskedPrimaryAccountNumber is null or empty.");
            }

            if (!receiptData.TransactionDateTime.HasValue)
            {
                throw new ArgumentNullException("TransactionDateTime");
            }

            // Only the date parts are compared, so any time later today still passes. A date from
            // tomorrow onward throws.
            if (receiptData.TransactionDateTime.Value.Date > DateTime.Now.Date)
            {
                throw new InvalidOperationException("Reprint cannot occur in the future.");
            }

            // A null TransactionType passes this check. Only an explicit Undefined is rejected.
            if (receiptData.TransactionType != null && receiptData.TransactionType.Value == AccountType.Undefined)
            {
                throw new ArgumentException("TransactionType cannot be Undefined.");
            }

            // Zero and negative amounts are rejected.
            if (receiptData.Amount <= 0m)
            {
                throw new ArgumentException("Amount must be greater than zero.");
            }
        }
    }
}
