/*
 * Checks a transaction status report entry before use and throws on the first broken rule. It
 * requires a sale affiliation key and at least one key in either the acquirer or the initiator key
 * collection.
 */
using System;
using System.Linq.Expressions;
using Poi.Sdk.TransactionStatus.Entry;

namespace Poi.Sdk.Specification
{
    public sealed class TransactionStatusReportSpecification : Specification<TransactionStatusReportEntry>
    {
        /// <summary>
        /// Wraps this instance's Validate override in a lambda that the base IsSatisfiedBy compiles
        /// and runs.
        /// </summary>
        protected override Expression<Action<TransactionStatusReportEntry>> ToExpression()
        {
            var transactionStatusReportEntry = Expression.Parameter(typeof(TransactionStatusReportEntry), "transactionEntry");

            var call = Expression.Call(Expression.Constant(this, typeof(TransactionStatusReportSpecification)),
                typeof(Specification<TransactionStatusReportEntry>).GetMethod("Validate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null,
                new Type[] { typeof(TransactionStatusReportEntry) }, null), transactionStatusReportEntry);

            var lambda = Expression.Lambda<Action<TransactionStatusReportEntry>>(call, transactionStatusReportEntry);

            return lambda;
        }

        protected override void Validate(TransactionStatusReportEntry entry)
        {

            if (entry == null)
            {
                throw new ArgumentNullException("transactionStatusReportEntry");
            }

            // Only a null or empty key is rejected, so a whitespace-only key passes.
            if (string.IsNullOrEmpty(entry.SaleAffiliationKey))
            {
                throw new ArgumentException("Invalid arguments received. Check your Sale Affiliation Key (SAK). ");
            }

            // An unset key collection counts as empty.
            if ((entry.AcquirerTransactionKey?.Count ?? 0) == 0 && (entry.InitiatorTransactionKey?.Count ?? 0) == 0)
            {
                // Reached only when both collections are null or empty; a single key in either
                // collection is enough.
                throw new ArgumentException("Invalid arguments received. Check the Acquirer Transaction Key (ATK) or Initiator Transaction Key (ITK) - Both can't be null at the same request.");
            }

        }
    }
}
