/*
 * The KEKId element, holding the KSN's first ten characters as derivation identification.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class KEKIdentificationData
    {
        [XmlElement("DerivtnId")]
        public string DerivationIdentification { get; set; }
    }
}
