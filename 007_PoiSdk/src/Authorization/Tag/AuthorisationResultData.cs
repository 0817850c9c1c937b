/*
 * Authorisation result inside TxRspn: the response and reason, the AuthstnCd code, and
 * CmpltnReqrd, which reads false when absent.
 */
using Poi.Sdk.Authorization.TypeCode;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class AuthorisationResultData
    {
        [XmlElement("RspnToAuthstn")]
        public ResponseToAuthorisationData ResponseToAuthorisation { get; set; }

        [XmlElement("AuthstnCd")]
        public string AuthorisationCode { get; set; }

        [XmlElement("CmpltnReqrd")]
        public bool CompletionRequired { get; set; }
    }
}
