/*
 * Cardholder authentication. CreateCardHolder sets offline or online PIN and fills
 * CrdhldrOnLinePIN only for online PIN.
 */
using Poi.Sdk.Authorization.TypeCode;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class AuthenticationData
    {
        [XmlElement("AuthntcnMtd")]
        public AuthenticationMethodCode AuthenticationMethod { get; set; }

        [XmlElement("CrdhldrOnLinePIN")]
        public CardholderOnlinePinData CardholderOnlinePin { get; set; }
    }
}
