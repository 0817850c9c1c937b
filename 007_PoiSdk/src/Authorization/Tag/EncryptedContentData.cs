/*
 * The NcrptdCntt element. CreateCardHolder puts the encrypted PIN string in NcrptdData.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class EncryptedContentData
    {
        [XmlElement("NcrptdData")]
        public string EncryptedData { get; set; }
    }
}
