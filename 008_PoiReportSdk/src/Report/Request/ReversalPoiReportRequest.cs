/*
 * Reversal item: Itk and Reason text plus begin and end times as longs, on top of the common
 * BaseRequest fields.
 */
using System.Runtime.Serialization;

namespace PoiReport.Sdk.Report.Request
{
    [DataContract]
    public class ReversalPoiReportRequest : BaseRequest
    {      

        [DataMember]
        public string Itk { get; set; }

        [DataMember]
        public string Reason { get; set; }

        [DataMember]
        public long BeginTime { get; set; }

        [DataMember]
        public long EndTime { get; set; }
    }
}
