/*
 * Validates a CreateDinamicQrCodeEntry. The lambda built here calls Validate and is compiled and
 * invoked by the base class's IsSatisfiedBy. A failing rule throws, and a passing entry returns
 * normally.
 */
using System;
using System.Linq.Expressions;

using Pix.Sdk.Domain;

namespace Pix.Sdk.Specification
{
    /// <summary>
    /// Specification pattern - Create Dinamic QrCode Entry
    /// </summary>
    public sealed class CreateDinamicQrCodeSpecification : Specification<CreateDinamicQrCodeEntry>
    {
        /// <summary>
        /// Convert class to expression
        /// </summary>
        /// <returns>An expression</returns>
        protected override Expression<Action<CreateDinamicQrCodeEntry>> ToExpression()
        {
            // Binds the base class's non-public Validate(CreateDinamicQrCodeEntry) to this
            // instance, so the call dispatches to the override below.
            var entry = Expression.Parameter(typeof(CreateDinamicQrCodeEntry), "entry");
            return Expression.Lambda<Action<CreateDinamicQrCodeEntry>>(Expression
                .Call(Expression.Constant(this), GetType().BaseType.GetMethod("Validate",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                    new[] { typeof(CreateDinamicQrCodeEntry) }, null),
                    new Expression[] { entry }),
                new[] { entry });
        }

        /// <summary>
        /// Validate Entry
        /// </summary>
        /// <param name="entry">Create Qr Code Dinamic Entry</param>
        protected override void Validate(CreateDinamicQrCodeEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("CreateQrCodeDinamicEntry cannot be null");
            }

            // String fields here are checked only for null, so an empty IdempotencyKey, Key,
            // TransactionId or RequestForPayer passes. Checks run in order, and the first failure
            // throws.
            if (entry.IdempotencyKey == null)
            {
                throw new ArgumentException("IdempotencyKey cannot be null");
            }

            if (entry.Key == null)
            {
                throw new ArgumentException("Key cannot be null");
            }

            var amount = entry.Amount;

            // Zero and negative amounts are rejected: an amount of 0 throws and 1 passes.
            if (amount <= 0)
            {
                throw new ArgumentException("Amount cannot be equal to or less than zero");
            }

            if (entry.TransactionId == null)
            {
                throw new ArgumentException("TransactionId cannot be null");
            }

            if (entry.RequestForPayer == null)
            {
                throw new ArgumentException("RequestForPayer cannot be null");
            }
        }
    }
}
