/*
 * Data-contract payload a terminal sends when pinging. It groups terminal identity, platform,
 * operating system, memory and pin-pad details. PingSpecification requires TerminalInfo with SAK
 * and AffiliationCode, and PlatformData with SystemName. Pinpads keeps its property name on the
 * wire.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Tms.Sdk.ManagementPlan.Report;
using Tms.Sdk.Ping.Tags;
using Tms.Sdk.Ping.Tags.TypeCode;
using OperatingSystem = Tms.Sdk.Ping.Tags.OperatingSystem;

namespace Tms.Sdk.Ping
{
    [DataContract]
    public sealed class PingRequest
    {
        [DataMember(Name = "TerminalInfo")]
        public TerminalInfo TerminalInfoData { get; set; }

        [DataMember(Name = "Platform")]
        public PlatformData PlatformData { get; set; }

        [DataMember(Name = "OperatingSystem")]
        public OperatingSystem OperatingSystemData { get; set; }

        [DataMember(Name = "Memory")]
        public ComputerMemory MemoryData { get; set; }

        [DataMember]
        public List<PinpadData> Pinpads { get; set; }
    }
}
