/*
 * Models the body of a rejection document: a header and the Rjct element with its reason.
 */
using Poi.Sdk.Common.Tag;
using System.Xml.Serialization;

namespace Poi.Sdk.Rejection
{
    [XmlRoot(ElementName = "AccptrRjctn")]
    public class AcceptorRejectionData
    {
        [XmlElement("Hdr")] 
        public Header Header { get; set; }

        [XmlElement("Rjct")]
        public Reject Reject { get; set; }
    }

}
