/*
 * Network record with Itf, Carrier and ConnOnItfTime, all serialized as strings.
 */
using System.Runtime.Serialization;

namespace PoiReport.Sdk.Report.Request.Structure
{
    [DataContract]
    public class NtwStructure
    {
        [DataMember]
        public string Itf { get; set; }
        [DataMember]
        public string Carrier { get; set; }

        [DataMember]
        public string ConnOnItfTime { get; set; }

    }
}
