/*
 * Common contract of the reports: a single WasSuccessful flag.
 */
namespace Pix.Sdk.Report.Interfaces
{
    public interface IPixReport
    {
        bool WasSuccessful { get; }
    }
}
