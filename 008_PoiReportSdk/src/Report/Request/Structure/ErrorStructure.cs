/*
 * One error of a report item: Time as an epoch long, plus Code and Detail text.
 */
using System.Runtime.Serialization;

namespace PoiReport.Sdk.Report.Request.Structure
{
    [DataContract]
    public class ErrorStructure
    {
        [DataMember]
        public long Time { get; set; }
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string Detail { get; set; }
    }
}
