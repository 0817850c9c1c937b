/*
 * One timed step of a report item: type text, status code, begin and end as epoch longs, and Data
 * carrying the owning entry's Itk.
 */
using System.Runtime.Serialization;

namespace PoiReport.Sdk.Report.Request.Structure
{
    [DataContract]
    public class EventStructure
    {
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string StatusCode { get; set; }
        [DataMember]
        public long BeginTime { get; set; }
        [DataMember]
        public long EndTime { get; set; }
        [DataMember]
        public DataEventStructure Data { get; set; }

    }
}
