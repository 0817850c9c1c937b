/*
 * Lists the reasons a message can be rejected, mapped to four-letter XML codes. Undefined is zero
 * and the default. It has no XmlEnum, so XmlSerializer writes it as "Undefined".
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Rejection
{
    public enum RejectionReason
    {
        Undefined,

        [XmlEnum("UNPR")]
        UnableToProcess,

        [XmlEnum("PARS")]
        ParsingError,

        [XmlEnum("SECU")]
        SecurityError,

        [XmlEnum("DPMG")]
        DuplicatedMassageError,

        [XmlEnum("IMSG")]
        InvalidMessage,

        [XmlEnum("INTP")]
        InvalidInitiatingPartyIdentification,

        [XmlEnum("RCPP")]
        InvalidRecipientPartyIdentification,

        [XmlEnum("VERS")]
        InvalidProtocolVersion,

        [XmlEnum("MSGT")]
        InvalidMessageType,
    }
}
