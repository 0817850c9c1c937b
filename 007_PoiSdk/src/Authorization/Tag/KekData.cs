/*
 * The KEKData element. The constant is the KSN length that CreateCardHolder splits into two
 * ten-character parts, the second going to NcrptdKey.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    [XmlRoot("KEKData")]
    public sealed class KekData
    {
        public const int KSN_REQUIRED_LENGTH = 20;

        [XmlElement("KEKId")]
        public KEKIdentificationData KekIdentification { get; set; }

        [XmlElement("NcrptdKey")]
        public string EncryptedKey { get; set; }
    }
}
