/*
 * Usage percentages sent in a ping; each is nullable so an unmeasured value can stay null.
 */
using System.Runtime.Serialization;
using Tms.Sdk.Ping.Tags.TypeCode;

namespace Tms.Sdk.Ping.Tags
{
    [DataContract]
    public sealed class ComputerMemory
    {
        [DataMember]
        public uint? MemoryInUsePercentage { get; set; }

        [DataMember]
        public uint? DriveStorageInUsePercentage { get; set; }
    }
}
