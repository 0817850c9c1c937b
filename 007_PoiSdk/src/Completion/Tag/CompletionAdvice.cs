/*
 * Holds the advice's merchant environment and transaction, which CapturenRequest fills and the
 * serializer writes as Envt and Tx elements.
 */
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Common.Tag;
using System.Xml.Serialization;

namespace Poi.Sdk.Completion.Tag
{
    [XmlRoot(ElementName = "CmpltnAdvc")]
    public sealed class CompletionAdvice
    {
        [XmlElement("Envt")]
        public Authorization.Tag.Environment Environment { get; set; }

        [XmlElement("Tx")]
        public Common.Tag.Transaction Transaction { get; set; }

    }
}
