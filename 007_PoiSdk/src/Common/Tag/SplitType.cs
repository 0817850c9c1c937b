/*
 * Split kinds serialise as lowercase "flat" and "percentage"; Flat is the default.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Common.Tag
{
    public enum SplitType
    {
        [XmlEnum("flat")]
        Flat,

        [XmlEnum("percentage")]
        Percentage
    }
}
