/*
 * Generic cancel contract; TEntry is contravariant and TReport covariant, so an implementation for
 * base entries serves derived ones.
 */
using Talvobex.Core.Domain.Cancel.Interface;
using Talvobex.Core.Transaction;

namespace Talvobex.Core.Service.Interface
{
    public interface ICancelService<in TEntry, out TReport> : IService
        where TEntry : ICancelEntry
        where TReport : IReportPartner
    {
        TReport Cancel(TEntry entry);
    }
}
