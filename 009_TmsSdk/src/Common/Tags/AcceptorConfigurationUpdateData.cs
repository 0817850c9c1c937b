/*
 * Configuration update carried by responses: a Hdr header plus the AccptrCfgtn acceptor
 * configuration.
 */
namespace Tms.Sdk.Common.Tags
{
    using System.Xml.Serialization;

    public sealed class AcceptorConfigurationUpdateData
    {
        [XmlElement("Hdr")]
        public Header Header { get; set; }

        [XmlElement("AccptrCfgtn")]
        public AcceptorConfiguration AcceptorConfiguration { get; set; }
    }
}
