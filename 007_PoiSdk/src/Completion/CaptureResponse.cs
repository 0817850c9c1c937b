using Poi.Sdk.Common.Base;
using System.Xml.Serialization;

namespace Poi.Sdk.Completion
{
    /// <summary>
    /// Root of a capture reply, and its namespace must match for deserialisation.
    /// </summary>
    [XmlRoot(ElementName = "Document", Namespace = "urn:AcceptorCompletionAdviceResponseV02.1", IsNullable = false)]
    public sealed class CaptureResponse : AbstractResponse
    {

    }
}
