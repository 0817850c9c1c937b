/*
 * Operating-system details reported in a ping; only ProcessorCount is non-nullable.
 */
using System.Runtime.Serialization;

namespace Tms.Sdk.Ping.Tags
{
    [DataContract]
    public sealed class OperatingSystem
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool? IsUserInteractive { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Not nullable, so it is always sent and reads 0 when never set.
        /// </summary>
        [DataMember]
        public uint ProcessorCount { get; set; }

        [DataMember]
        public string Architecture { get; set; }
    }
}
