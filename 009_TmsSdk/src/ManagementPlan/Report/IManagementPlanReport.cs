/*
 * A management plan report: IReport results plus version strings for four table kinds.
 */
namespace Tms.Sdk.ManagementPlan.Report
{
  using Tms.Sdk.interfaces;

  public interface IManagementPlanReport : IReport
  {
    string AidVersion { get; }
    string CapkVersion { get; }
    string CardBrandVersion { get; }
    string BinRangeVersion { get; }
  }
}
