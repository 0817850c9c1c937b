/*
 * Declares the legacy client's operations: activation by full entry or by zenvania alone, each
 * with an optional server date and time, plus card brand, table and management plan calls keyed by
 * sak, and a settable serialized response string.
 */
using System;
using Tms.Sdk.Activation.Entry;
using Tms.Sdk.Common.Base;
using Tms.Sdk.Download.Report;
using Tms.Sdk.interfaces;
using Tms.Sdk.Download.Tags;
using Tms.Sdk.ManagementPlan.Report;

namespace Tms.Sdk.Client.ResourceClients
{
    public interface ITmsLegacyClient
    {
        string SerializedResponse { get; set; }

        IActivationReport Activate(ActivationEntry entry, DateTime? serverDateTime);

        IActivationReport Activate(string zenvaNia, DateTime? serverDateTime);

        ICardBrandDownloadReport DownloadCardBrands(string sak);

        IEmvTableDownloadReport DownloadTables(string sak);

        IManagementPlanReport ManagementPlan(string sak);
    }
}
