/*
 * Maps the message header: function, protocol version, creation time and short name. Every value
 * is a string or nullable enum, so the serializer enforces no format. The constants hold the
 * patterns and version text that code filling the header can apply.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Common.Tag
{
    public class Header
    {
        internal const string DateTimePattern = "yyyy-MM-ddTHH:mm:ss";
        public const string CardExpirationDateTimePattern = "yyyy-MM";
        internal const string ProtocolVrsn = "2.0";

        [XmlElement("MsgFctn")]
        public MessageFunctionCode? MessageFunction { get; set; }
        
        [XmlElement("PrtcolVrsn")]
        public string ProtocolVersion { get; set; }
        
        [XmlElement("CreDtTm")]
        public string CreationDateTime { get; set; }
        
        [XmlElement("ShrtNm")]
        public string ShortName { get; set; }
    }
}
