/*
 * Maps the AccptrCxlReq element: a header plus the cancellation request body. Both are plain
 * settable properties for XmlSerializer.
 */
using System.Xml.Serialization;
using Poi.Sdk.Common.Tag;

namespace Poi.Sdk.Cancellation.Tag
{
    [XmlRoot(ElementName = "AccptrCxlReq")]
    public sealed class AcceptorCancellationRequestData
    {
        [XmlElement("Hdr")]
        public Header Header { get; set; }
        
        [XmlElement("CxlReq")]
        public CancellationRequestData CancellationRequest { get; set; }

        public AcceptorCancellationRequestData() { }
    }
}
