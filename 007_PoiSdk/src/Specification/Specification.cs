/*
 * Validates an entity by compiling the subclass's expression and invoking it on every
 * IsSatisfiedBy call, so failures surface as exceptions.
 */
using System;
using System.Linq.Expressions;

namespace Poi.Sdk.Specification
{
    public abstract class Specification<T>
    {
        protected abstract Expression<Action<T>> ToExpression();
        protected abstract void Validate(T entry);

        public void IsSatisfiedBy(T entity)
        {
            ToExpression().Compile().Invoke(entity);
        }
    }
}
