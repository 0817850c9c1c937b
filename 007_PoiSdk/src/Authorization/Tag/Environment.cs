/*
 * The Envt element. CreateEnviroment fills Mrchnt and POI, and CreateCard and CreateCardHolder
 * then fill Card and Crdhldr on the object it made.
 */
using Poi.Sdk.Common.Tag;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class Environment
    {
        [XmlElement("Mrchnt")]
        public MerchantData Merchant { get; set; }

        [XmlElement("POI")]
        public PointOfInteraction Poi { get; set; }

        [XmlElement("Card")]
        public CardData Card { get; set; }

        [XmlElement("Crdhldr")]
        public Cardholder Cardholder { get; set; }
    }
}
