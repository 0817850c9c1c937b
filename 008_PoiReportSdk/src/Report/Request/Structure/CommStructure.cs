/*
 * Communication record holding Host, ConnOnHostTime and SendTime as strings. Encondig has no
 * DataMember, so the data contract serializes only the other three.
 */
using System.Runtime.Serialization;

namespace PoiReport.Sdk.Report.Request.Structure
{
    [DataContract]
    public class CommStructure
    {
        [DataMember] public string Host { get; set; }
        [DataMember] public string ConnOnHostTime { get; set; }
        [DataMember] public string SendTime { get; set; }      
        public string Encondig { get; internal set; }        
        
        
    }
}
