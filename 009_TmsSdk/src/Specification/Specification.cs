/*
 * Base for validators: IsSatisfiedBy returns nothing and reports a failed rule only by the
 * exception Validate throws.
 */
using System;
using System.Linq.Expressions;

namespace Tms.Sdk.Specification
{
    public abstract class Specification<T>
    {

        protected abstract Expression<Action<T>> ToExpression();

        protected abstract void Validate(T entry);

        public void IsSatisfiedBy(T entity)
        {
            // The expression is compiled anew on every call, so each validation pays the compile
            // cost before running Validate.
            ToExpression().Compile().Invoke(entity);
        }
    }
}
