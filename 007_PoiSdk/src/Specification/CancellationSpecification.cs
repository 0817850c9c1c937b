/*
 * Checks a cancellation entry and throws on the first broken rule, using the same expression
 * wrapper as the other specifications. It needs a sale affiliation key, at least one of the two
 * transaction keys, a positive amount and consistent splits.
 */
using Poi.Sdk.Cancellation.Entry;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Poi.Sdk.Specification
{
    public sealed class CancellationSpecification : Specification<CancellationEntry>
    {
        /// <summary>
        /// Binds this instance's Validate override into a lambda for the base IsSatisfiedBy to
        /// compile and run.
        /// </summary>
        protected override Expression<Action<CancellationEntry>> ToExpression()
        {
            var cancellationEntry = Expression.Parameter(typeof(CancellationEntry), "cancellationEntry");

            var call = Expression.Call(Expression.Constant(this, typeof(CancellationSpecification)),
                typeof(Specification<CancellationEntry>).GetMethod("Validate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null,
                new Type[] { typeof(CancellationEntry) }, null), cancellationEntry);

            var lambda = Expression.Lambda<Action<CancellationEntry>>(call, cancellationEntry);

            return lambda;
        }

        protected override void Validate(CancellationEntry entry)
        {

            if (entry == null)
            {
                throw new ArgumentNullException("cancellationEntry");
            }

            if (string.IsNullOrEmpty(entry.SaleAffiliationKey))
            {
                throw new ArgumentException("Invalid arguments received. Check your Sale Affiliation Key (SAK).");
            }

            // Either key alone is enough; the check fails only when both are null or empty.
            if (string.IsNullOrEmpty(entry.AcquirerTransactionKey) && string.IsNullOrEmpty(entry.InitiatorTransactionKey))
            {
                throw new ArgumentException("Invalid arguments received. Check the Acquirer Transaction Key (ATK) or Initiator Transaction Key (ITK) - Both can't be null at the same request.");
            }

            // Rejects zero and negative amounts.
            if (entry.Amount <= 0)
            {
                throw new ArgumentException("Invalid arguments received. Check if amount is greater than 0.");
            }

            // All splits must share one type, and percentage splits must total 100.
            if (entry.Splits != null && entry.Splits.Count > 0)
            {
                var recipients = entry.Splits.ToList();
                var sum = recipients.Sum(x => x.Amount);
                if (recipients.All(x => x.SplitType == Common.Tag.SplitType.Percentage))
                {
                    if (sum != 100)
                        throw new ArgumentException("Invalid arguments received. Percentage is different from 100%");
                }
                else if (recipients.All(x => x.SplitType == Common.Tag.SplitType.Flat))
                {
                    // Flat splits are compared with Amount directly, with no scaling, so an Amount
                    // of 100 passes with splits of 60 and 40.
                    if (sum != entry.Amount)
                        throw new ArgumentException("Invalid arguments received. The sum amount of the apportionment is different from the total amount");
                }
                else
                {
                    throw new ArgumentException("Invalid arguments received. SplitType is different on recipients");
                }
            }

        }
    }
}
