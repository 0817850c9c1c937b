namespace Tms.Sdk.Client
{
    using Tms.Sdk.Activation.Entry;
    using Tms.Sdk.Common.Base;
    using Tms.Sdk.Download.Report;
    using Tms.Sdk.Download.Tags;
    using Tms.Sdk.interfaces;
    using Tms.Sdk.ManagementPlan.Report;
    using Tms.Sdk.Ping;

    /// <summary>
    /// Activation takes either a full terminal entry or a zenvania alone. Table downloads and the
    /// management plan take the sak string.
    /// </summary>
    public interface ITmsClient
    {
        IActivationReport Activate(ActivationEntry entry);

        IActivationReport Activate(string zenvaNia);

        IEmvTableDownloadReport DownloadEmvTables(string sak);

        ICardBrandDownloadReport DownloadCardBrands(string sak);

        IManagementPlanReport ManageTables(string sak);
        void Ping(PingRequest pingInformation);
    }
}
