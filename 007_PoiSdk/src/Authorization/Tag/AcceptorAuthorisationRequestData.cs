/*
 * The AccptrAuthstnReq element that AuthorisationRequest fills. CreateHeader creates this object
 * and sets Hdr, and the later steps fill AuthstnReq.
 */
using Poi.Sdk.Common.Tag;
using Poi.Sdk.TransactionStatus.Tag;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    /// <summary>
    /// Class that represents the TransactionRequest.
    /// </summary>
    [XmlRoot(ElementName = "AccptrAuthstnReq")]
    public sealed class AcceptorAuthorisationRequestData
    {
        [XmlElement("Hdr")]
        public HeaderTransaction Header { get; set; }

        [XmlElement("AuthstnReq")]
        public AuthorisationRequestData AuthorisationRequest { get; set; }
    }
}
