/*
 * Generic status query contract with the same variance as the payment and cancel services: entries
 * in, partner reports out.
 */
using Talvobex.Core.Domain.Status.Interface;
using Talvobex.Core.Transaction;

namespace Talvobex.Core.Service.Interface
{
    public interface IStatusService<in TEntry, out TReport> : IService
        where TEntry : IStatusEntry
        where TReport : IReportPartner
    {
        TReport Status(TEntry entry);
    }
}
