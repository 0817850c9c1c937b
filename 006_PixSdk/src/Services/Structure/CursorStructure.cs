/*
 * Data contract for paging cursor values, each nullable so an absent value stays distinct from
 * zero; "total_count" maps to TotalCount.
 */
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Structure
{
    [DataContract]
    public sealed class CursorStructure
    {
        [DataMember(Name = "after")]
        public int? After { get; set; }

        [DataMember(Name = "before")]
        public int? Before { get; set; }

        [DataMember(Name = "limit")]
        public int? Limit { get; set; }

        [DataMember(Name = "total_count")]
        public int? TotalCount { get; set; }
    }
}
