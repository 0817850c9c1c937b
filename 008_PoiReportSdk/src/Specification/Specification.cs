/*
 * Base for validators: a subclass builds an expression that runs its check, and IsSatisfiedBy
 * compiles and invokes it. A failed check surfaces as an exception, not a return value.
 */
using System;
using System.Linq.Expressions;

namespace PoiReport.Sdk.Specification
{
    public abstract class Specification<T>
    {
        protected abstract Expression<Action<T>> ToExpression();
        protected abstract void Validate(T entry);

        public void IsSatisfiedBy(T entity)
        {
           
            // The expression is compiled again on every call, since nothing caches the delegate.
            ToExpression().Compile().Invoke(entity);
        }
    }
}
