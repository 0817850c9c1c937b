/*
 * Converts between the payment domain's entry types and the SDK authorization entry. A card
 * payment entry becomes an ITransactionEntry, and a transaction entry plus a card becomes an
 * AuthorizationEntry. Account and installment types are translated through EnumTypeExtension, so a
 * product card type reaches the authorization only as Credit, Debit or Undefined.
 */
using Talvobex.Core.Authorization;
using Talvobex.Core.Domain.Payment.Interface;
using Poi.Sdk.Authorization.Entry;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.Common.Tag;
using System.Linq;

namespace Talvobex.Core.Extension
{
    internal static class ConvertEntryExtension
    {
        public static AuthorizationEntry ToAuthorizationEntry(this ITransactionEntry self, ICard card)
        {
            var entry = new AuthorizationEntry
            {
                Amount = self.Amount,
                CaptureTransaction = self.CaptureTransaction,
                InitiatorTransactionKey = self.InitiatorTransactionKey,
                Card = card
            };

            // Only Credit and Debit pass through. Savings, or any other account type, is sent as
            // Undefined rather than being turned into Debit.
            if (self.Type == AccountType.Credit || self.Type == AccountType.Debit)
                entry.TransactionType = self.Type;
            else
                entry.TransactionType = AccountType.Undefined;

            entry.Installment = self.Installment;

            return entry;
        }


        public static ITransactionEntry ToTransactionEntry(this IPaymentEntryCard entry)
        {
            // Capture is always requested. entry.Installment and entry.SplitPayments must be
            // non-null, because both are dereferenced while the object is built. Each split
            // becomes a new SplitPayments in a new list.
            var transactionEntry = new TransactionEntry()
            {
                Amount = entry.Amount,
                CaptureTransaction = true,
                Type = entry.ProductCard.ConvertToAccountType(),
                HasAlcoholicDrink = entry.IsRestrictedSaleVoucher,
                Installment = new Installment() { Type = entry.Installment.InstallmentType.ConvertToInstallmentType(), TotalNumberOfPayments = entry.Installment.TotalNumberOfPayments },
                Splits = entry.SplitPayments.Select(x => new SplitPayments(x.RecipientIdentification, x.PartialAmount, x.SplitType, x.Liable, x.ChargeRemainderFee, x.ChargeProcessingFee)).ToList()
            };

            return transactionEntry;
        }
    }
}
