/*
 * The CardSctyCd element, which CreateCard creates only when the security code is non-empty.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class CardSecurityCode
    {
        [XmlElement("CSCVal")]
        public string CSCValue { get; set; }
    }
}
