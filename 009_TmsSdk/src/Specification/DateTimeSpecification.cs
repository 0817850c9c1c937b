/*
 * Validates a DateTimeRequest before it is sent. A null request throws ArgumentNullException. A
 * Model or AffiliationCode that is null, empty or only whitespace throws ArgumentException,
 * checked in that order. Because Model has a default, in practice AffiliationCode is the field
 * that usually fails.
 */
using System;
using System.Linq.Expressions;
using Tms.Sdk.ServerDateTime;

namespace Tms.Sdk.Specification
{
    internal sealed class DateTimeSpecification : Specification<DateTimeRequest>
    {
        protected override Expression<Action<DateTimeRequest>> ToExpression()
        {
            return request => Validate(request);
        }

        protected override void Validate(DateTimeRequest entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("dateTimeRequest");
            }
            if (string.IsNullOrWhiteSpace(entry.Model))
            {
                throw new ArgumentException("dateTimeRequest.Model cannot be empty.");
            }
            if (string.IsNullOrWhiteSpace(entry.AffiliationCode))
            {
                throw new ArgumentException("dateTimeRequest.AffiliationCode cannot be empty.");
            }
        }
    }
}
