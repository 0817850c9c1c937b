/*
 * Lists the ways a card was read. In XML each value is serialized as its code, mostly four
 * letters, and Undefined, the zero default, serializes as "Undefined".
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public enum CardReadingMode
    {
        [XmlEnum("Undefined")]
        Undefined = 0,

        [XmlEnum("TAGC")]
        Tag = 1,

        [XmlEnum("PHYS")]
        Manual = 2,

        [XmlEnum("BRCD")]
        BarCode = 3,

        [XmlEnum("MGST")]
        MagneticStripe = 4,

        [XmlEnum("CICC")]
        Chip = 5,

        [XmlEnum("DFLE")]
        AccountData = 6,

        [XmlEnum("CTLS")]
        Contactless = 7,

        [XmlEnum("ECTL")]
        EMVProximityReader = 8,
        [XmlEnum("DWLT")]
        DigitalWallet = 9
    }
}
