/*
 * Validates a GiveBackPixEntry before a refund is requested. ToExpression builds a lambda calling
 * Validate, which the base class's IsSatisfiedBy compiles and invokes. The first rule that fails
 * throws, and nothing is returned on success.
 */
using System;
using System.Linq.Expressions;

using Pix.Sdk.Domain;

namespace Pix.Sdk.Specification
{
    /// <summary>
    /// Specification pattern - Give Back Entry
    /// </summary>
    public sealed class GiveBackPixSpecification : Specification<GiveBackPixEntry>
    {
        /// <summary>
        /// Convert class to expression
        /// </summary>
        /// <returns>An expression</returns>
        protected override Expression<Action<GiveBackPixEntry>> ToExpression()
        {
            // Looks up the base class's non-public Validate(GiveBackPixEntry) and binds it to this
            // instance, so the call dispatches to the override below.
            var entry = Expression.Parameter(typeof(GiveBackPixEntry), "entry");
            return Expression.Lambda<Action<GiveBackPixEntry>>(Expression
                .Call(Expression.Constant(this), GetType().BaseType.GetMethod("Validate",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                    new[] { typeof(GiveBackPixEntry) }, null),
                    new Expression[] { entry }),
                new[] { entry });
        }

        /// <summary>
        /// Validate Entry
        /// </summary>
        /// <param name="entry">Give Back Entry</param>
        protected override void Validate(GiveBackPixEntry entry)
        {
            // Rules run in this order: null entry, amount, TransactionId, EndTwoEndIdentification,
            // AccountId. Only the first failure is reported.
            if (entry == null)
            {
                throw new ArgumentNullException("GiveBackPixEntry cannot be null");
            }

            // Zero and negative amounts are rejected: an amount of 0 throws and 1 passes.
            if (entry.Amount <= 0)
            {
                throw new ArgumentException("Amount cannot be equal to or less than zero");
            }

            // Empty strings are rejected like null for each identifier, matching what
            // GetGivebackResource needs to build the refund path.
            if (string.IsNullOrEmpty(entry.TransactionId))
            {
                throw new ArgumentException("TransactionId cannot be null or empty");
            }

            if (string.IsNullOrEmpty(entry.EndTwoEndIdentification))
            {
                throw new ArgumentException("EndTwoEnd cannot be null or empty");
            }

            if (string.IsNullOrEmpty(entry.AccountId))
            {
                throw new ArgumentException("AccountId cannot be null or empty");
            }
        }
    }
}
