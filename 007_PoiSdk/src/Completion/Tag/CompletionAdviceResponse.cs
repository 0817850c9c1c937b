/*
 * Maps the reply's Envt and Tx elements; CaptureReport reads Transaction.Response to decide
 * success.
 */
using Poi.Sdk.Common.Tag;
using System.Xml.Serialization;

namespace Poi.Sdk.Completion.Tag
{
    public sealed class CompletionAdviceResponse
    {

        [XmlElement("Envt")]
        public EnvironmentResponse Environment { get; set; }

        [XmlElement("Tx")]
        public Transaction Transaction { get; set; }

    }
}
