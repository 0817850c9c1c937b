/*
 * Capture item: captured amount, cancellation flag, and begin and end times as longs, on top of
 * the common BaseRequest fields.
 */
using System.Runtime.Serialization;

namespace PoiReport.Sdk.Report.Request
{
    [DataContract]
    public class CapturePoiReportRequest : BaseRequest
    {

        [DataMember]
        public long CapturedAmount { get; set; }

        [DataMember]
        public bool IsCancelled { get; set; }

        [DataMember]
        public long BeginTime { get; set; }

        [DataMember]
        public long EndTime { get; set; }
    }
}
