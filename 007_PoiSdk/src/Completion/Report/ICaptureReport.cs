/*
 * Marker for capture reports that adds nothing to IReportBase.
 */
using Poi.Sdk.Common.Base;

namespace Poi.Sdk.Completion.Report
{
    public interface ICaptureReport : IReportBase
    {
    }
}
