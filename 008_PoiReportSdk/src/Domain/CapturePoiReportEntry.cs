/*
 * Capture entry adding a captured amount and a cancellation flag to BaseType's members.
 */
using PoiReport.Sdk.Domain.Bases;

namespace PoiReport.Sdk.Domain 
{
    public class CapturePoiReportEntry : BaseType
    {
        public long CapturedAmount { get; set; }
        public bool IsCancelled { get; set; }
    }
}
