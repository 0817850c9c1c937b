using System;
using System.Linq.Expressions;

namespace Pix.Sdk.Specification
{
    /// <summary>
    /// Specification abstract class
    /// </summary>
    /// <typeparam name="T">Entry</typeparam>
    public abstract class Specification<T>
    {
        /// <summary>
        /// Convert class to expression
        /// </summary>
        /// <returns>An expression</returns>
        protected abstract Expression<Action<T>> ToExpression();

        /// <summary>
        /// Validate class properties
        /// </summary>
        /// <param name="entry">Entry</param>
        protected abstract void Validate(T entry);

        /// <summary>
        /// Verify if entity is satisfied
        /// </summary>
        /// <param name="entity">Entity</param>
        public void IsSatisfiedBy(T entity)
        {
            // A new expression is compiled on every call. Validation failures surface as
            // exceptions thrown from Validate; nothing is returned.
            ToExpression().Compile().Invoke(entity);
        }
    }
}
