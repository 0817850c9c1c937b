using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.TypeCode
{
    /// <summary>
    /// How the cardholder was verified.
    /// </summary>
    public enum AuthenticationMethodCode
    {
        [XmlEnum("FPIN")]
        OfflinePin,

        [XmlEnum("NPIN")]
        OnlinePin
    }
}
