/*
 * Validates a CreatePixEntry. ToExpression wraps a call to Validate in a lambda, which
 * IsSatisfiedBy compiles and invokes, so an invalid entry throws.
 */
using System;
using System.Linq.Expressions;

using Pix.Sdk.Domain;

namespace Pix.Sdk.Specification
{
    /// <summary>
    /// Specification pattern - Create Pix Entry
    /// </summary>
    public sealed class CreatePixSpecification : Specification<CreatePixEntry>
    {
        /// <summary>
        /// Convert class to expression
        /// </summary>
        /// <returns>An expression</returns>
        protected override Expression<Action<CreatePixEntry>> ToExpression()
        {
            // Binds the base class's non-public Validate(CreatePixEntry) to this instance, so the
            // call reaches the override below.
            var entry = Expression.Parameter(typeof(CreatePixEntry), "entry");
            return Expression.Lambda<Action<CreatePixEntry>>(Expression
                .Call(Expression.Constant(this), GetType().BaseType.GetMethod("Validate",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                    new[] { typeof(CreatePixEntry) }, null),
                    new Expression[] { entry }),
                new[] { entry });
        }

        /// <summary>
        /// Validate Entry
        /// </summary>
        /// <param name="entry">Create Pix Entry</param>
        protected override void Validate(CreatePixEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("CreatePixEntry cannot be null");
            }

            // Amount is checked before PixKey, so an entry failing both reports the amount error.
            // For example, an amount of 0 throws and 1 passes; an empty PixKey is rejected like a
            // null one.
            if (entry.Amount <= 0)
            {
                throw new ArgumentException("Amount cannot be equal to or less than zero");
            }

            if (string.IsNullOrEmpty(entry.PixKey))
            {
                throw new ArgumentException("PixKey cannot be null");
            }
        }
    }
}
