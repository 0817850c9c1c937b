/*
 * Maps message content kinds to four-letter XML codes for XmlSerializer. There is no Undefined
 * member, so an uninitialised ContentType defaults to PlainData, written as "DATA".
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.TypeCode
{
    public enum ContentType
    {
        [XmlEnum("DATA")]
        PlainData,

        [XmlEnum("SIGN")]
        SignedData,

        [XmlEnum("EVLP")]
        EnvelopedData,

        [XmlEnum("DGST")]
        DigestedData,

        [XmlEnum("ECRP")]
        EncryptedData,

        [XmlEnum("AUTH")]
        AuthenticatedData
    }
}
