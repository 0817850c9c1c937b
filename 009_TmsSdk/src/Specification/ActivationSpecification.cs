/*
 * Checks that an activation entry has all four required text fields before activation proceeds.
 * The checks run in a fixed order: zenvania, provider id, terminal model, serial number. The first
 * empty field throws an ArgumentException naming it, so a caller sees one problem at a time. Null
 * and "" are rejected, but a whitespace-only value passes, because IsNullOrEmpty is used rather
 * than IsNullOrWhiteSpace.
 */
using System;
using System.Linq.Expressions;
using Tms.Sdk.Activation.Entry;

namespace Tms.Sdk.Specification
{
    public sealed class ActivationSpecification : Specification<ActivationEntry>
    {
        protected override Expression<Action<ActivationEntry>> ToExpression()
        {
            return activationEntry => Validate(activationEntry);
        }

        protected override void Validate(ActivationEntry entry)
        {
            if (string.IsNullOrEmpty(entry.ZenvaNia))
            {
                throw new ArgumentException("Invalid arguments received. Check your zenvania");
            }


            if (string.IsNullOrEmpty(entry.ProviderId))
            {
                throw new ArgumentException("Invalid arguments received. Check the provider id");
            }

            if (string.IsNullOrEmpty(entry.TerminalModel))
            {
                throw new ArgumentException("Invalid arguments received. Check the terminal model");
            }

            if (string.IsNullOrEmpty(entry.TerminalSerialNumber))
            {
                throw new ArgumentException("Invalid arguments received. Check the terminal serial number");
            }
        }
    }
}
