/*
 * Holds the fields shared by payment, capture, reversal and cancellation items: trace key, Atk,
 * events and errors. Both lists start empty, so the Create methods can add to them without null
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PoiReport.Sdk.Report.Request.Structure;

namespace PoiReport.Sdk.Report.Request
{
    [DataContract]
    public abstract class BaseRequest
    {

        [DataMember]
        public Guid TraceKey { get; set; }

        [DataMember]
        public string Atk { get; set; }

        [DataMember]
        public ICollection<EventStructure> Events { get; set; } = new List<EventStructure>();

        [DataMember]
        public ICollection<ErrorStructure> Errors { get; set; } = new List<ErrorStructure>();
    }
}
