/*
 * Typed reply to an activation request, read from a Document root in the acceptor-configuration
 * namespace.
 */
namespace Tms.Sdk.Activation
{
    using System.Xml.Serialization;
    using Tms.Sdk.Common.Base;
    using Tms.Sdk.Common.Const;

    [XmlRoot(ElementName = XmlHeader.TagDocument, Namespace = XmlHeader.TagAcceptorConfig, IsNullable = false)]
    public sealed class ActivationResponse : AbstractResponse { }
}
