/*
 * Identifies one report by a new Guid and its UTC creation time. On the wire the time is only the
 * Time string, produced with ToLinuxEpoch and parsed back with ToDateTime.
 */
using System;
using System.Runtime.Serialization;
using Communication.Sdk.Extensions;

namespace PoiReport.Sdk.Report.Entry
{
    [DataContract]
    public class ReportId
    {

        [DataMember(Name = "UId")]
        public Guid UId { get; set; }


        [DataMember]
        public string Time
        {
            get { return _time.ToLinuxEpoch(); }
            set { _time = value.ToDateTime(); }
        }

        /// <summary>
        /// This has no DataMember attribute, so only the string Time property carries the value
        /// into the payload.
        /// </summary>
        private DateTime? _time { get; set; }

        public ReportId()
        {
            UId = Guid.NewGuid();
            _time = DateTime.UtcNow;
        }
    }
}
