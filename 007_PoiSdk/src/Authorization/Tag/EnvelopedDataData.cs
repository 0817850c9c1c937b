/*
 * The EnvlpdData element, pairing the KEK recipient built from the KSN with the encrypted PIN
 * content.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class EnvelopedDataData
    {
        [XmlElement("Rcpt")]
        public RecipientData Recipient { get; set; }

        [XmlElement("NcrptdCntt")]
        public EncryptedContentData EncryptedContent { get; set; }
    }
}
