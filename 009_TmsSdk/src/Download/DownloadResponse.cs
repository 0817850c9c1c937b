/*
 * Deserialization target for the download reply, an XML Document in the
 * AcceptorConfigurationUpdateV02.1 namespace.
 */
using Tms.Sdk.Common.Base;
using System.Xml.Serialization;

namespace Tms.Sdk.Download
{
    [XmlRoot(ElementName = "Document", Namespace = "urn:AcceptorConfigurationUpdateV02.1", IsNullable = false)]
    public sealed class DownloadResponse : AbstractResponse
    { }
}
