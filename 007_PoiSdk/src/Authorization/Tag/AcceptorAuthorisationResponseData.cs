/*
 * Response counterpart of the request element, mapping AccptrAuthstnRspn to its Hdr header and
 * AuthstnRspn body for XmlSerializer.
 */
using Poi.Sdk.Common.Tag;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    /// <summary>
    /// Class that represents the TransactionResponse.
    /// </summary>
    [XmlRoot(ElementName = "AccptrAuthstnRspn")]
    public sealed class AcceptorAuthorisationResponseData
    {
        [XmlElement("Hdr")]
        public Header Header { get; set; }

        [XmlElement("AuthstnRspn")]
        public AuthorisationResponseData AuthorisationResponse { get; set; }
    }
}
