/*
 * The RspnToAuthstn element, pairing the typed response code in Rspn with a string reason in
 * RspnRsn.
 */
using Poi.Sdk.Authorization.TypeCode;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class ResponseToAuthorisationData
    {
        [XmlElement("Rspn")]
        public ResponseCode Response { get; set; }

        [XmlElement("RspnRsn")]
        public string ResponseReason { get; set; }
    }
}
