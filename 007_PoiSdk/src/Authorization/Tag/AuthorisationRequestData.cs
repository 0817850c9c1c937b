/*
 * Request body under AuthstnReq. CreateEnviroment creates it and later steps fill Cntxt and Tx;
 * Splt stays null, and so absent from the XML, unless splits exist.
 */
using Poi.Sdk.Common.Tag;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class AuthorisationRequestData
    {
        [XmlElement("Envt")]
        public Environment EnvironmentData { get; set; }
        [XmlElement("Cntxt")]
        public ContextData Context { get; set; }
        [XmlElement("Tx")]
        public Transaction Transaction { get; set; }
        [XmlElement("Splt")]
        public SplitData Split { get; set; }
    }
}
