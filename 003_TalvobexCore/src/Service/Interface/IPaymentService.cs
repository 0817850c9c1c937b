/*
 * Generic payment contract; through its in/out variance, a service typed on a base entry can stand
 * in for derived entries.
 */
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Transaction;

namespace Talvobex.Core.Service.Interface
{
    public interface IPaymentService<in TEntry, out TReport> :
        IService
        where TEntry : IPaymentEntry
        where TReport : IReportPartner
    {
        TReport Payment(TEntry entry);
    }
}
