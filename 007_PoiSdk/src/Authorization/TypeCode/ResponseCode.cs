/*
 * Lists authorisation outcomes. Each member except Undefined carries its four-letter code twice:
 * XmlEnum for XmlSerializer and EnumDescription for the description lookup. Undefined is zero and
 * the default, and XmlSerializer writes it by name. Keep both attributes equal when adding a code.
 */
using System.Xml.Serialization;
using Poi.Sdk.Rejection;

namespace Poi.Sdk.Authorization.TypeCode
{
    public enum ResponseCode
    {
        Undefined,

        [XmlEnum("DECL")]
        [EnumDescription("DECL")]
        Declined,

        [XmlEnum("APPR")]
        [EnumDescription("APPR")]
        Approved,

        [XmlEnum("PART")]
        [EnumDescription("PART")]
        PartialApproved,

        [XmlEnum("TECH")]
        [EnumDescription("TECH")]
        TechnicalError,

        [XmlEnum("VOIC")]
        [EnumDescription("VOIC")]
        VoiceAuthorization,

        [XmlEnum("NPRM")]
        [EnumDescription("NPRM")]
        TransactionNotPermitedForCard
    }
}
