/*
 * Checks a capture entry before a completion advice is built from it, and throws on the first
 * broken rule. It requires a sale affiliation key, one of the two transaction keys and a positive
 * amount.
 */
using Poi.Sdk.Completion.Entry;
using System;
using System.Linq.Expressions;

namespace Poi.Sdk.Specification
{
    public sealed class CaptureSpecification : Specification<CaptureEntry>
    {
        /// <summary>
        /// Builds the same reflection-based lambda as the other specifications, so IsSatisfiedBy
        /// ends up calling the Validate override below.
        /// </summary>
        protected override Expression<Action<CaptureEntry>> ToExpression()
        {
            var captureEntry = Expression.Parameter(typeof(CaptureEntry), "completionEntry");

            var call = Expression.Call(Expression.Constant(this, typeof(CaptureSpecification)),
                typeof(Specification<CaptureEntry>).GetMethod("Validate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null,
                new Type[] { typeof(CaptureEntry) }, null),
                captureEntry);

            var lambda = Expression.Lambda<Action<CaptureEntry>>(call, captureEntry);

            return lambda;
        }

        /// <summary>
        /// Splits are not checked for captures.
        /// </summary>
        protected override void Validate(CaptureEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("captureEntry");
            }

            if (string.IsNullOrEmpty(entry.SaleAffiliationKey))
            {
                throw new ArgumentException("Invalid arguments received. Check your Sale Affiliation Key (SAK).");
            }

            // Passes when either key is set; CapturenRequest copies both keys into the original
            // transaction.
            if (string.IsNullOrEmpty(entry.AcquirerTransactionKey) && string.IsNullOrEmpty(entry.InitiatorTransactionKey))
            {
                throw new ArgumentException("Invalid arguments received. Check the Acquirer Transaction Key (ATK) or Initiator Transaction Key (ITK) - Both can't be null at the same request.");
            }

            if (entry.Amount <= 0)
            {
                throw new ArgumentException("Invalid arguments received. Check if amount is greater than 0.");
            }
        }
    }
}
