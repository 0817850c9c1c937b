/*
 * Platform name plus optional extra key/value details reported in a ping.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Tms.Sdk.Ping.Tags
{
    [DataContract]
    public sealed class PlatformData
    {
        [DataMember]
        public string SystemName { get; set; }

        /// <summary>
        /// Left out of the serialized output entirely when the dictionary is null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<string, string> ThirdPartyInformation { get; set; }
    }
}
