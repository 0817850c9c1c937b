/*
 * Validates a GetDinamicQrCodeEntry. The lambda from ToExpression calls Validate, and the base
 * class's IsSatisfiedBy compiles and runs it. An entry missing a required id therefore throws
 * instead of returning false.
 */
using System;
using System.Linq.Expressions;

using Pix.Sdk.Domain;

namespace Pix.Sdk.Specification
{
    /// <summary>
    /// Specification pattern - Get Dinamic QrCode Entry
    /// </summary>
    public sealed class GetDinamicQrCodeSpecification : Specification<GetDinamicQrCodeEntry>
    {
        /// <summary>
        /// Convert class to expression
        /// </summary>
        /// <returns>An expression</returns>
        protected override Expression<Action<GetDinamicQrCodeEntry>> ToExpression()
        {
            // Reflection finds the base class's non-public Validate(GetDinamicQrCodeEntry), and
            // calling it on this instance runs the override below.
            var entry = Expression.Parameter(typeof(GetDinamicQrCodeEntry), "entry");
            return Expression.Lambda<Action<GetDinamicQrCodeEntry>>(Expression
                .Call(Expression.Constant(this), GetType().BaseType.GetMethod("Validate",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                    new[] { typeof(GetDinamicQrCodeEntry) }, null),
                    new Expression[] { entry }),
                new[] { entry });
        }

        /// <summary>
        /// Validate Entry
        /// </summary>
        /// <param name="entry">Get Dinamic QrCode Entry</param>
        protected override void Validate(GetDinamicQrCodeEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("GetDinamicQrCodeEntry cannot be null");
            }

            // TransactionId is checked before AccountId, the reverse of
            // CheckStatusPixSpecification, so an entry missing both reports TransactionId. Empty
            // strings fail just like null.
            if (string.IsNullOrEmpty(entry.TransactionId))
            {
                throw new ArgumentException("TransactionId cannot be null");
            }

            if (string.IsNullOrEmpty(entry.AccountId))
            {
                throw new ArgumentException("AccountId cannot be null");
            }
        }
    }
}
