/*
 * An Id and ShrtNm pair, used for the header's initiating party and for the merchant
 * identification.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class GenericIdentification
    {
        [XmlElement("Id")]
        public string Identification { get; set; }

        [XmlElement("ShrtNm")]
        public string ShortName { get; set; }
    }
}
