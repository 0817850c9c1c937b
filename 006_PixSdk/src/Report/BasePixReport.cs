/*
 * A report counts as successful when TransactionId is non-blank; subclasses supply TransactionId
 * and may add further conditions.
 */
using Pix.Sdk.Report.Interfaces;
using System;

namespace Pix.Sdk.Report
{
    public abstract class BasePixReport : IPixReport
    {
        public abstract string TransactionId { get; }

        public virtual bool WasSuccessful => !String.IsNullOrWhiteSpace(TransactionId);
    }
}
