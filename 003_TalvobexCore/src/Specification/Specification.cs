using System.Linq.Expressions;
using System;

namespace Talvobex.Core.Specification
{
    /// <summary>
    ///  Classe de especificacoes...
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class Specification<T>
    {
        /// <summary>
        ///  Converte para uma expressao para validar...
        /// </summary>
        /// <returns></returns> 
        protected abstract Expression<Action<T>> ToExpression();

        /// <summary>
        ///  Validação..
        /// </summary>
        /// <param name="entry"></param>
        protected abstract void Validate(T entry);

        /// <summary>
        /// É satisfeita pela entidade?.......
        /// </summary>
        /// <param name="entity"></param>
        public void IsSatisfiedBy(T entity)
        {
            // The expression is compiled again on every call, and it only runs Validate, so the
            // check throws on failure instead of returning a result.
            var predicate = ToExpression().Compile();
            predicate(entity);
        }
    }
}
