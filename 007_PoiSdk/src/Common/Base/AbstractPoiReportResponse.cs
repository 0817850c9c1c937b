/*
 * Data-contract base for report responses: report pacing values, a success flag and a collection
 * of coded notices.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Tms.Sdk.Common.Base;

namespace Poi.Sdk.Common.Base
{
    [DataContract]
    public abstract class AbstractPoiReportResponse : AbstractSerializableIso20022, IResponse
    {
        [DataMember]
        public DataResponseContract Data { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public ICollection<NotifyResponseContract> Message { get; set; }
    }
}
