/*
 * Identifies the pinging terminal; PingSpecification rejects blank SAK or AffiliationCode.
 */
using System.Runtime.Serialization;

namespace Tms.Sdk.Ping.Tags
{
    [DataContract]
    public sealed class TerminalInfo
    {
        [DataMember]
        public string AffiliationCode { get; set; }

        [DataMember]
        public string SAK { get; set; }

        [DataMember]
        public string Model { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }
    }
}
