using System.Xml.Serialization;

namespace Poi.Sdk.Rejection
{
    /// <summary>
    /// Recovers the wire code a RejectionReason was deserialised from.
    /// </summary>
    internal static class RejectionReasonExtension
    {
        public static string GetXmlEnumValue(this RejectionReason self)
        {
            // Assumes every member carries XmlEnum, and throws if one does not.
            var attributes = typeof(RejectionReason).GetMember(self.ToString())[0].GetCustomAttributes(typeof(XmlEnumAttribute), false);
            return ((XmlEnumAttribute)attributes[0]).Name;
        }
    }
}
