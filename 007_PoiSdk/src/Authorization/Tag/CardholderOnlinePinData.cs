/*
 * The CrdhldrOnLinePIN wrapper, created only on the online-PIN path of CreateCardHolder.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class CardholderOnlinePinData
    {
        [XmlElement("NcrptdPINBlck")]
        public EncryptedPINBlockData EncryptedPinBlock { get; set; }
    }
}
