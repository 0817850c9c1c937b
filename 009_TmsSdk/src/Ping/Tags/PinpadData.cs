/*
 * Describes one attached pin pad in a ping, including how it is connected. PingRequest carries a
 * list of these.
 */
using System.Runtime.Serialization;
using Tms.Sdk.Ping.Tags.TypeCode;

namespace Tms.Sdk.Ping.Tags
{
    [DataContract]
    public sealed class PinpadData
    {
        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string AbecsVersion { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public string Model { get; set; }

        [DataMember]
        public CommunicationType CommunicationType { get; set; }
    }
}
