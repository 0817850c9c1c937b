/*
 * Cancellation item: the common BaseRequest fields plus begin and end times as epoch longs.
 */
using System.Runtime.Serialization;

namespace PoiReport.Sdk.Report.Request
{
    [DataContract]
    public class CancellationPoiReportRequest : BaseRequest
    {

        [DataMember]
        public long BeginTime { get; set; }

        [DataMember]
        public long EndTime { get; set; }
    }
}
