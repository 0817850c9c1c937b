/*
 * Maps the CxlReq body: environment, transaction and optional split data. XmlSerializer needs the
 * public parameterless constructor to create it.
 */
using System.Xml.Serialization;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Common.Tag;

namespace Poi.Sdk.Cancellation.Tag
{
    [XmlRoot(ElementName = "CxlReq")]
    public sealed class CancellationRequestData
    {
        [XmlElement("Envt")]
        public Environment Environment { get; set; }

        [XmlElement("Tx")]
        public Transaction Transaction { get; set; }
        
        [XmlElement("Splt")]
        public SplitData Split { get; set; }

        public CancellationRequestData() { }
    }
}
