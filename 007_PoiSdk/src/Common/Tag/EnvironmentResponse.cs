/*
 * Maps the environment in a reply: the card data plus merchant and POI identifiers.
 * CancellationReport reads the card brand from it.
 */
using System.Xml.Serialization;
using Poi.Sdk.Authorization.Tag;

namespace Poi.Sdk.Common.Tag
{
    public class EnvironmentResponse
    {        
        [XmlElement("Card")]
        public CardResponseData Card { get; set; }

        [XmlElement("MrchntId")]
        public GenericIdentification MerchantIdentification { get; set; }

        [XmlElement("POIId")]
        public GenericIdentification PoiIdentification { get; set; }
    }
}
