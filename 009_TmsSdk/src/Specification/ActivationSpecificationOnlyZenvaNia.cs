using System;
using System.Linq.Expressions;

namespace Tms.Sdk.Specification
{
    /// <summary>
    /// Used when activation starts from a zenvania alone, with no terminal details to check.
    /// </summary>
    public sealed class ActivationSpecificationOnlyZenvaNia : Specification<string>
    {
        protected override Expression<Action<string>> ToExpression()
        {
            return zenvaNia => Validate(zenvaNia);
        }

        /// <summary>
        /// Null and empty are rejected; a whitespace-only code passes.
        /// </summary>
        protected override void Validate(string zenvaNia)
        {
            if (string.IsNullOrEmpty(zenvaNia))
            {
                throw new ArgumentException("Invalid arguments received. Check your zenvania");
            }
        }
    }
}
