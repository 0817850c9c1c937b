/*
 * A code and message pair carried in a transaction report response's MessageList.
 */
using System.Runtime.Serialization;

namespace PoiReport.Sdk.Report.Response.Structure
{
    [DataContract]
    public class MessageListStructure
    { 
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string Message { get; set; }
    }
}
