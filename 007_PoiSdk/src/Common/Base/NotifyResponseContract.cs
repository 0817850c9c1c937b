/*
 * Data contract that pairs a notice code with its message text.
 */
using System.Runtime.Serialization;

namespace Poi.Sdk.Common.Base
{
    [DataContract]
    public class NotifyResponseContract
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
