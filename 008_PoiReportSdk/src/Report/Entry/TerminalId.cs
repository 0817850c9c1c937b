/*
 * Terminal identity sent with each report under the short member names Md, Sn, Ec, Org and Knl.
 * CreateTerminal copies these values from the entry.
 */
using System.Runtime.Serialization;

namespace PoiReport.Sdk.Report.Entry
{
    [DataContract]
    public class TerminalId
    {
        [DataMember(Name = "Md")]
        public string Model { get; set; }

        [DataMember(Name = "Sn")]
        public string SerialNumber { get; set; }

        [DataMember(Name = "Ec")]
        public string ZenvaNia { get; set; }

        [DataMember(Name = "Org")]
        public string Organization { get; set; }


        [DataMember(Name = "Knl")]
        public string Kernel { get; internal set; }
    }
}
