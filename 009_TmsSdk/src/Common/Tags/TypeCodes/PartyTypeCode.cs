/*
 * Party roles with their XML codes; ActivationRequest uses OriginatingPoi and TerminalManager.
 * Undefined, the zero default, has no code and serializes by name.
 */
using System.Xml.Serialization;

namespace Tms.Sdk.Common.Tags.TypeCodes
{
    public enum PartyTypeCode
    {
        Undefined,
        [XmlEnum("OPOI")]
        OriginatingPoi,
        [XmlEnum("ACCP")]
        Acceptor,
        [XmlEnum("MERC")]
        Merchant,
        [XmlEnum("ACQR")]
        Acquirer,
        [XmlEnum("ITAG")]
        IntermediaryAgent,
        [XmlEnum("MTMG")]
        MasterTerminalManager,
        [XmlEnum("TMGT")]
        TerminalManager
    }
}
