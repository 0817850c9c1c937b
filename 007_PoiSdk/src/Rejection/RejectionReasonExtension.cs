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
            // A member without XmlEnum, such as Undefined, gives its own name.
            var attributes = typeof(RejectionReason).GetMember(self.ToString())[0].GetCustomAttributes(typeof(XmlEnumAttribute), false);
            return attributes.Length > 0 ? ((XmlEnumAttribute)attributes[0]).Name : self.ToString();
        }
    }
}
