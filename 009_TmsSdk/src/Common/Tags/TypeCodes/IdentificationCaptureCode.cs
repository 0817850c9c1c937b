using System.Xml.Serialization;

namespace Tms.Sdk.Common.Tags.TypeCodes
{
    /// <summary>
    /// Single member, so the default value is Tef, written as "TEF".
    /// </summary>
    public enum IdentificationCaptureCode
    {
        [XmlEnum("TEF")]
        Tef
    }
}
