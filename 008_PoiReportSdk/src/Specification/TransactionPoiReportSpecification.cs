/*
 * Validates a TransactionPoiReportEntry before a request is built from it, throwing on the first
 * broken rule. ToExpression wraps Validate in the lambda that IsSatisfiedBy compiles and invokes.
 */
using PoiReport.Sdk.Report.Entry;
using System;
using System.Linq.Expressions;

namespace PoiReport.Sdk.Specification
{
    public class TransactionPoiReportSpecification : Specification<TransactionPoiReportEntry>
    {

        protected override Expression<Action<TransactionPoiReportEntry>> ToExpression()
        {
            var entry = Expression.Parameter(typeof(TransactionPoiReportEntry), "entry");                      
            // Finds the abstract non-public Validate on the base type by reflection and calls it
            // on this instance. The call is virtual, so this class's override runs.
            return Expression.Lambda<Action<TransactionPoiReportEntry>>(Expression.Call(Expression.Constant(this), typeof(Specification<TransactionPoiReportEntry>).GetMethod("Validate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { typeof(TransactionPoiReportEntry) }, null), entry), entry);
        }

        protected override void Validate(TransactionPoiReportEntry entry)
        {
            // The checks run in order, so the first failing rule decides which exception the
            // caller sees. A null entry raises ArgumentNullException.
            if (entry == null)
                throw new ArgumentNullException("TransactionReportEntry cannot be null");
            
            if (string.IsNullOrEmpty(entry.ZenvaNia))
                throw new ArgumentException("ZenvaNia cannot be null");

            if (string.IsNullOrEmpty(entry.Kernel))
                throw new ArgumentException("Kernel cannot be null");

            if (string.IsNullOrEmpty(entry.Model))
                throw new ArgumentException("Model cannot be null");

            if (string.IsNullOrEmpty(entry.Organization))
                throw new ArgumentException("Organization cannot be null");

            if (string.IsNullOrEmpty(entry.SerialNumber))
                throw new ArgumentException("SerialNumber cannot be null");

            // At least one of the four collections must have an item: an entry with a single
            // capture passes, while one with all four empty throws. The collections are read
            // without null checks, so each must be non-null.
            if (entry.Cancellations.Count == 0 && entry.Payments.Count == 0 && entry.Captures.Count == 0 && entry.Reversals.Count==0)
                throw new ArgumentException("Object without transaction specification to be sent");
        }
    }
}
