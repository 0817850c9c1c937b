/*
 * Card element, whose only child, PlainCardData, CreateCard fills on every request.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class CardData
    {
        [XmlElement("PlainCardData")]
        public PlainCardDataData PlainCardData { get; set; }
    }
}
