/*
 * Maps a rejection's reason code, additional text and message in error; CaptureReport reports the
 * reason and the text.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Rejection
{
    public class Reject
    {
        [XmlElement("RjctRsn")]
        public RejectionReason RejectReason { get; set; }

        [XmlElement("AddtlInf")]
        public string AdditionalInformation { get; set; }

        [XmlElement("MsgInErr")]
        public string MessageInError { get; set; }
        
    }
}
