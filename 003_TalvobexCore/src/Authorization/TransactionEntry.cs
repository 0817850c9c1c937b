/*
 * Describes one card transaction: its account type, amount, installments, splits, capture flag and
 * an initiator transaction key (ITK). The full constructor validates type and amount before
 * storing anything, so a rejected entry is never half-filled. The key is generated locally
 * whenever it is blank, both at construction and on read.
 */
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using System;
using System.Collections.Generic;

namespace Talvobex.Core.Authorization
{
    public class TransactionEntry : ITransactionEntry
    {
        /// <summary>
        /// A generated key is 24 characters: 6 random digits plus an 18-character timestamp.
        /// </summary>
        public const int ITK_LIMIT_LENGTH = 128;
        private string _initiatorTransactionKey;
        public AccountType Type { get; set; }
        public Installment Installment { get; set; }

        public List<Poi.Sdk.Common.Tag.SplitPayments> Splits { get; set; }
        public decimal Amount { get; set; }
        public bool CaptureTransaction { get; set; }
		/// <summary>
		/// The getter fills a null, empty or whitespace key on first read and keeps it. For
		/// example, the constructor default itk "" is stored as-is and then replaced by a fresh key
		/// the first time it is read.
		/// </summary>
		public string InitiatorTransactionKey {
            get
            {
                if (String.IsNullOrWhiteSpace(_initiatorTransactionKey))
                {
                    _initiatorTransactionKey = getITK();
                }

                return _initiatorTransactionKey;
            }
            set
            {
                _initiatorTransactionKey = value;
            }
        }
        public bool HasAlcoholicDrink { get; set; }
        /// <summary>
        /// Capture defaults to true and a key is created at once; Type and Amount keep their
        /// defaults and skip Validate.
        /// </summary>
        public TransactionEntry()
        {
            CaptureTransaction = true;
            _initiatorTransactionKey = getITK();
        }

        /// <summary>
        /// Validate runs first, so on an ArgumentException no property has been set.
        /// </summary>
        public TransactionEntry(AccountType type, decimal amount, Installment installment = null, string itk = "", bool captureTransaction = true)
        {

            try
            {
                Validate(type, amount, installment, itk, captureTransaction);
            }
            catch (Exception e)
            {
                throw e;
            }

            Type = type;
            Installment = installment;
            Amount = amount;
            CaptureTransaction = captureTransaction;
            InitiatorTransactionKey = itk;
        }

        /// <summary>
        /// Only type and amount are checked; installment, itk and captureTransaction pass through
        /// unchecked.
        /// </summary>
        private void Validate(AccountType type, decimal amount, Installment installment = null, string itk = "", bool captureTransaction = true)
        {

            // Rejects casts of undefined numbers to AccountType, such as (AccountType)999 when no
            // member has that value.
            if (!Enum.IsDefined(typeof(AccountType), type))
            {
                throw new ArgumentException("Invalid transaction type.");
            }

            // Zero and negative amounts both fail, so 0.00 throws.
            if (amount <= 0)
            {
                throw new ArgumentException("Transaction amount should be greater than zero.");
            }
        }

        /// <summary>
        /// Next(1, 999999) yields 1 to 999998, padded to six digits (42 becomes "000042"). The
        /// timestamp uses local time down to ten-thousandths of a second, so on 5 Mar 2021
        /// 14:07:09.1234 it adds "050320211407091234".
        /// </summary>
        private string getITK()
        {
            var lastSixDigitsOfCurrentTime = new Random().Next(1, 999999).ToString("D6");
            var currentDateTime = DateTime.Now.ToString("ddMMyyyyHHmmssffff");

            return lastSixDigitsOfCurrentTime + currentDateTime;
        }
    }
}
