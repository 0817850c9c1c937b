/*
 * Data-contract request for the server's date and time. Model starts out as the fixed MicroPos
 * model name, so only AffiliationCode must be supplied to pass DateTimeSpecification.
 */
using System.Runtime.Serialization;

namespace Tms.Sdk.ServerDateTime
{
    [DataContract]
    public class DateTimeRequest
    {
        private const string MicroPosModelName = "AutoTEF";

        public DateTimeRequest()
        { }

        public DateTimeRequest(string affiliationCode)
        {
            AffiliationCode = affiliationCode;
        }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string AffiliationCode { get; set; }

        [DataMember]
        public string Timezone { get; set; }

        /// <summary>
        /// Defaulted here so a caller who never sets Model still passes DateTimeSpecification's
        /// non-blank check.
        /// </summary>
        [DataMember]
        public string Model { get; set; } = MicroPosModelName;
    }
}
