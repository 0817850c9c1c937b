/*
 * Encrypted PIN block. CreateCardHolder sets the content type to encrypted data and nests the
 * recipient key data and encrypted content.
 */
using Poi.Sdk.Authorization.TypeCode;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class EncryptedPINBlockData
    {
        [XmlElement("CnttTp")]
        public ContentType ContentType { get; set; }

        [XmlElement("EnvlpdData")]
        public EnvelopedDataData EnvelopedData { get; set; }
    }
}
