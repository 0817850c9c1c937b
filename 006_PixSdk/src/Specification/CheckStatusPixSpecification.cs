/*
 * Validates a CheckStatusPixEntry before it is used. ToExpression builds a lambda that calls
 * Validate on this instance, and the base class's IsSatisfiedBy compiles and runs that lambda on
 * each call. Failures therefore surface as exceptions, not as a boolean result.
 */
using System;
using System.Linq.Expressions;

using Pix.Sdk.Domain;

namespace Pix.Sdk.Specification
{
    /// <summary>
    /// Specification pattern - Check Status Entry
    /// </summary>
    public sealed class CheckStatusPixSpecification : Specification<CheckStatusPixEntry>
    {
        /// <summary>
        /// Convert class to expression
        /// </summary>
        /// <returns>An expression</returns>
        protected override Expression<Action<CheckStatusPixEntry>> ToExpression()
        {
            // The lambda's target is found by reflection as the base class's non-public instance
            // Validate taking this entry type. Because the call is made on this instance, dispatch
            // reaches the override below.
            var entry = Expression.Parameter(typeof(CheckStatusPixEntry), "entry");
            return Expression.Lambda<Action<CheckStatusPixEntry>>(Expression
                .Call(Expression.Constant(this), GetType().BaseType.GetMethod("Validate",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                    new[] { typeof(CheckStatusPixEntry) }, null),
                    new Expression[] { entry }),
                new[] { entry });
        }

        /// <summary>
        /// Validate Entry
        /// </summary>
        /// <param name="entry">Check Status Entry</param>
        protected override void Validate(CheckStatusPixEntry entry)
        {
            // Checks run in order and the first failing one throws. AccountId and TransactionId
            // reject both null and empty strings.
            if (entry == null)
            {
                throw new ArgumentNullException("CheckStatusPixEntry cannot be null");
            }

            if (string.IsNullOrEmpty(entry.AccountId))
            {
                throw new ArgumentException("AccountId cannot be null");
            }

            if (string.IsNullOrEmpty(entry.TransactionId))
            {
                throw new ArgumentException("TransactionId cannot be null");
            }
        }
    }
}
