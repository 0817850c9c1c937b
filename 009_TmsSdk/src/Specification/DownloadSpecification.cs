/*
 * Rejects a null or empty sak before a download is requested; a whitespace-only sak still passes.
 */
using System;
using System.Linq.Expressions;

namespace Tms.Sdk.Specification
{
    public sealed class DownloadSpecification : Specification<string>
    {
        protected override Expression<Action<string>> ToExpression()
        {
            return donwloadEntry => Validate(donwloadEntry);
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
