/*
 * The Rcpt element, whose single KEK child carries the two KSN parts.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class RecipientData
    {
        [XmlElement("KEK")]
        public KekData KEK { get; set; }
    }
}
