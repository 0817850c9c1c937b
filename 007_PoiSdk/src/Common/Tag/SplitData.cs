/*
 * Wraps the split rules; each list item is written as a repeated SpltRl element with no wrapper
 * element.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Common.Tag
{
    public sealed class SplitData
    {
        [XmlElement(ElementName = "SpltRl")]
        public System.Collections.Generic.List<SplitPayments> Splits { get; set; }
    }
}
