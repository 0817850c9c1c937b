/*
 * Activation results on top of IReport: the zenvania sent, merchant details from the reply, and
 * emailing a receipt.
 */
namespace Tms.Sdk.interfaces
{
    using Tms.Sdk.Common.Tags;

    public interface IActivationReport : IReport
    {
        string ZenvaNia { get; }
        Address Address { get; }
        string IdentityCode { get; }
        string CompanyName { get; }
        string SaleAffiliationKey { get; }
        void SendActivationReceipt(string email);
    }
}
