/*
 * Root type for rejection replies, parsed when the expected response type fails.
 */
namespace Tms.Sdk.Common
{
    using System.Xml.Serialization;
    using Base;

    [XmlRoot(ElementName = "Document", Namespace = "urn:TerminalManagementRejectionV02.1", IsNullable = false)]
    public sealed class Rejection : AbstractResponse
    {

    }
}
