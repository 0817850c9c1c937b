/*
 * Server's date and time, kept as the raw string received.
 */
using System.Runtime.Serialization;

namespace Tms.Sdk.ServerDateTime
{
    [DataContract]
    public class DateTimeResponse
    {
        [DataMember]
        public string DateTime { get; set; }
    }
}
