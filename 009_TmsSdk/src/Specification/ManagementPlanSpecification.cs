/*
 * Rejects a null or empty sak before a management plan is requested; whitespace-only values are
 * not caught.
 */
using System;
using System.Linq.Expressions;

namespace Tms.Sdk.Specification
{
    internal sealed class ManagementPlanSpecification : Specification<string>
    {
        protected override Expression<Action<string>> ToExpression()
        {
            return managementPlanEntry => Validate(managementPlanEntry);
        }

        protected override void Validate(string sak)
        {
            if (string.IsNullOrEmpty(sak))
            {
                throw new ArgumentException("Invalid arguments received. Check your sak");
            }
        }
    }
}
