using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.TypeCode
{
    /// <summary>
    /// Action the host asks the terminal to take.
    /// </summary>
    public enum ActionTypeCode
    {
        [XmlEnum("DISP")]
        DisplayMessage
    }
}
