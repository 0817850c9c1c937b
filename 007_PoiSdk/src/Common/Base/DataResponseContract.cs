/*
 * Data contract for report pacing values: maximum interval, maximum item count and the next report
 * interval.
 */
using System.Runtime.Serialization;

namespace Poi.Sdk.Common.Base
{
    [DataContract]
    public class DataResponseContract
    {
        [DataMember]
        public int MaxInterval { get; set; }

        [DataMember]
        public int MaxItems { get; set; }

        [DataMember]
        public int NextReportInterval { get; set; }
    }
}
