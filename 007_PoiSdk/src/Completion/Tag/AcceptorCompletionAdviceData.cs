/*
 * Models the body of a completion advice, a header and the advice itself, under their short ISO
 * 20022 element names.
 */
using Poi.Sdk.TransactionStatus.Tag;
using System.Xml.Serialization;

namespace Poi.Sdk.Completion.Tag
{
    [XmlRoot(ElementName = "AccptrCmpltnAdvc")]
    public sealed class AcceptorCompletionAdviceData
    {
        [XmlElement("Hdr")]
        public HeaderTransaction Header { get; set; }

        [XmlElement("CmpltnAdvc")]
        public CompletionAdvice CompletionAdvice { get; set; }
    }
}
