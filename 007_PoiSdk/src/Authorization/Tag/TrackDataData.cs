/*
 * One TrckData element. CreateCard sets the number to 1, 2 or 3 and the value to that track's
 * content.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class TrackDataData
    {
        [XmlElement("TrckNb")]
        public int TrackNumber { get; set; }

        [XmlElement("TrckVal")]
        public string TrackValue { get; set; }
    }
}
