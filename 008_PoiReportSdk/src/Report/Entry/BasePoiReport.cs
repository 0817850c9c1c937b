/*
 * Abstract root for report entries, so only subclasses can be created.
 */
namespace PoiReport.Sdk.Report.Entry
{
    public abstract class BasePoiReport
    {
        protected BasePoiReport()
        {
        }
    }
}
