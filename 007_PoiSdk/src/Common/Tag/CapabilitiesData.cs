/*
 * Maps the PrtLineWidth capability, held as a string.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Common.Tag
{
    public sealed class CapabilitiesData
    {
        [XmlElement("PrtLineWidth")]
        public string PrintLineWidth { get; set; }
    }
}
