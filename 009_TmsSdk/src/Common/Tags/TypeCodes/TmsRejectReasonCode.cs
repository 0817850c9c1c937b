using System.Xml.Serialization;

namespace Tms.Sdk.Common.Tags.TypeCodes
{
    /// <summary>
    /// Reason the terminal manager gives for a rejected message. Undefined is the default zero
    /// value, read when the reply carries no reason.
    /// </summary>
    public enum TmsRejectReasonCode
    {
        Undefined,
        [XmlEnum("UNPR")]
        UnableToProcess,
        [XmlEnum("PARS")]
        ParsingError,
        [XmlEnum("SECU")]
        SecurityError,
        [XmlEnum("DPMG")]
        DuplicatedMessage,
        [XmlEnum("IMSG")]
        InvalidMessage,
        [XmlEnum("INTP")]
        InvalidInitiatingPartyIdentification,
        [XmlEnum("RCPP")]
        InvalidRecipientPartyIdentification,
        [XmlEnum("VERS")]
        InvalidProtocolVersion,
        [XmlEnum("MSGT")]
        InvalidMessageType
    }
}
