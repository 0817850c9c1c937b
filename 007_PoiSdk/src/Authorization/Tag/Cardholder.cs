/*
 * The Crdhldr element. CreateCardHolder always creates Authntcn and copies the cardholder name
 * into Nm.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class Cardholder
    {
        [XmlElement("Authntcn")]
        public AuthenticationData Authentication { get; set; }

        [XmlElement("Nm")]
        public string Name { get; set; }
    }
}
