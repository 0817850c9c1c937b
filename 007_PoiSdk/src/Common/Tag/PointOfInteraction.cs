/*
 * XML shape of the point of interaction. Each property maps to its abbreviated element, and
 * XmlSerializer leaves a null property out of the output, since none is marked nullable.
 */
using Poi.Sdk.Authorization.Tag;
using System.Xml.Serialization;
using Tms.Sdk.Common.Tags;

namespace Poi.Sdk.Common.Tag
{
    public sealed class PointOfInteraction
    {
        [XmlElement(ElementName = "SysNm")]
        public string SystemName { get; set; }

        [XmlElement(ElementName = "Cpblties")]
        public CapabilitiesData Capabilities { get; set; }

        [XmlElement(ElementName = "Cmpnt")]
        public PoiComponent PoiComponent { get; set; }

        [XmlElement(ElementName = "ShrtNm")]
        public string ShortName { get; set; }

        [XmlElement(ElementName = "Id")]
        public GenericIdentification Identification { get; set; }
    }
}
