/*
 * Data contract for a creation time kept as a string and an expiration that starts at 600 on new
 * instances.
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Structure
{
    [DataContract]
    public sealed class CalendarStructure
    {
        [DataMember(Name = "criacao")]
        public string CreatedIn { get; set; }

        [DataMember(Name = "expiracao")]
        public int Expiration { get; set; } = 600;
    }
}
