using System.Xml.Serialization;

namespace Tms.Sdk.Common.Tags.TypeCodes
{
    /// <summary>
    /// Tef is the first member, so it is the default value, written as "TEF".
    /// </summary>
    public enum IdentificationCaptureCode
    {
        [XmlEnum("TEF")]
        Tef,
        [XmlEnum("NONE")]
        None
    }
}
