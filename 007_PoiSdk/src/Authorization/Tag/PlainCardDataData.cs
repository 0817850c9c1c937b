/*
 * The PlainCardData element built by CreateCard. It holds a sequence number, PAN, year-month
 * expiry, an optional security code and zero to three TrckData elements, written without a
 * wrapping list element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class PlainCardDataData
    {
        [XmlElement("CardSeqNb")]
        public string CardSequenceNumber { get; set; }
        [XmlElement("PAN")]
        public string PAN { get; set; }
        [XmlElement("XpryDt")]
        public string ExpiryDate { get; set; }
        [XmlElement("TrckData")]
        public List<TrackDataData> TrackData { get; set; }
        [XmlElement("CardSctyCd")]
        public CardSecurityCode CardSecurityCode { get; set; }
    }
}
