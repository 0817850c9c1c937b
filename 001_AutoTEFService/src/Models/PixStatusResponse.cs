/*
 * Reports the state of a Pix payment: response code, reason and success flag, the payment status,
 * a list of end-to-end identifications, the transaction id, expiry information and a receipt.
 * Values are set once through the constructor and read back by property or by positional
 * deconstruction.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Talvobex.Core.Transaction.Enums;

namespace AutoTEF.Service.Models
{
    public record PixStatusResponse
    {
        public PixStatusResponse(string responseCode, string responseReason, bool wasSuccessfull, StatusPayment statusPaymentPix, List<string> endTwoEndIdentification, string transactionId, bool isExpired, DateTime expirationDate, ReceiptPixResponse receipt)
        {
            this.responseCode = responseCode;
            this.responseReason = responseReason;
            this.wasSuccessfull = wasSuccessfull;
            this.statusPaymentPix = statusPaymentPix;
            this.endTwoEndIdentification = endTwoEndIdentification;
            this.transactionId = transactionId;
            this.isExpired = isExpired;
            this.expirationDate = expirationDate;
            this.receipt = receipt;
        }

        public string responseCode { get; init; }
        public string responseReason { get; init; }
        public bool wasSuccessfull { get; init; }
        public StatusPayment statusPaymentPix { get; init; }
        /// <summary>
        /// Init-only fixes the list reference, not its contents, so callers holding this list can
        /// still add or remove items. Record equality compares it by reference, so two responses
        /// whose lists hold equal items in different instances are unequal.
        /// </summary>
        public List<string> endTwoEndIdentification { get; init; }
        public string transactionId { get; init; }
        /// <summary>
        /// Kept separately from expirationDate; nothing here derives one from the other or keeps
        /// the two consistent.
        /// </summary>
        public bool isExpired { get; init; }
        public DateTime expirationDate { get; init; }
        public ReceiptPixResponse receipt { get; init; }

        public void Deconstruct(out string responseCode, out string responseReason, out bool wasSuccessfull, out StatusPayment statusPaymentPix, out List<string> endTwoEndIdentification, out string transactionId, out bool isExpired, out DateTime expirationDate, out ReceiptPixResponse receipt)
        {
            responseCode = this.responseCode;
            responseReason = this.responseReason;
            wasSuccessfull = this.wasSuccessfull;
            statusPaymentPix = this.statusPaymentPix;
            endTwoEndIdentification = this.endTwoEndIdentification;
            transactionId = this.transactionId;
            isExpired = this.isExpired;
            expirationDate = this.expirationDate;
            receipt = this.receipt;
        }
    }
}
