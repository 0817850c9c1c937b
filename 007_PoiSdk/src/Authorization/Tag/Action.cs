/*
 * One Actn entry of a transaction response, pairing an action type code with a message to present.
 */
using Poi.Sdk.Authorization.TypeCode;
using System;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class Action
    {
        [XmlElement("ActnTp")]
        public ActionTypeCode ActionType { get; set; }

        [XmlElement("MsgToPres")]
        public MessageToPresentData MessageToPresent { get; set; }
    }
}
