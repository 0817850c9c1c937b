/*
 * Maps the AccptrCxlRspn element: a header plus the cancellation response body. CancellationReport
 * reads the result, card and transaction data from it.
 */
using System.Xml.Serialization;
using Poi.Sdk.Common.Tag;

namespace Poi.Sdk.Cancellation.Tag
{
    [XmlRoot(ElementName = "AccptrCxlRspn")]
    public sealed class AcceptorCancellationResponseData
    {
        [XmlElement("Hdr")]
        public Header Header { get; set; }

        [XmlElement("CxlRspn")]
        public CancellationTransactionResponse CancellationResponse { get; set; }
        
        public AcceptorCancellationResponseData() { }
    }
}
