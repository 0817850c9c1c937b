/*
 * Cancellation entry whose only members are those inherited from BaseType.
 */
namespace PoiReport.Sdk.Domain
{
    public class CancellationPoiReportEntry : Bases.BaseType
    {
        public CancellationPoiReportEntry()
        {            
        }
    }
}
