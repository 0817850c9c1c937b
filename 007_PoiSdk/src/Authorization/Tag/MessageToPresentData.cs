/*
 * The MsgToPres element of a response action: text in MsgCntt and the target user interface in
 * MsgDstn.
 */
using Poi.Sdk.Authorization.TypeCode;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class MessageToPresentData
    {
        [XmlElement("MsgDstn")]
        public UserInterfaceCode MessageDestination { get; set; }

        [XmlElement("MsgCntt")]
        public string MessageContent { get; set; }
    }
}
