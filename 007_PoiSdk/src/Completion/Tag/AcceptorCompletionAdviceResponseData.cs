/*
 * Models the body of a completion advice reply, mapping the Hdr and CmpltnAdvcRspn elements to a
 * header and a response.
 */
using Poi.Sdk.Common.Tag;
using System.Xml.Serialization;

namespace Poi.Sdk.Completion.Tag
{
    public sealed class AcceptorCompletionAdviceResponseData
    {
        [XmlElement("Hdr")]
        public Header Header { get; set; }

        [XmlElement("CmpltnAdvcRspn")]
        public CompletionAdviceResponse CompletionAdviceResponse { get; set; }
    }
}
