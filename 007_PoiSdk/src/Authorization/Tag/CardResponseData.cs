/*
 * Card part of a response, carrying only the CardBrnd brand string.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public class CardResponseData
    {
        [XmlElement("CardBrnd")]
        public string CardBrand { get; set; }
    }
}
