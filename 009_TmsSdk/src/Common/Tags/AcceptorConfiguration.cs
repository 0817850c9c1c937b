namespace Tms.Sdk.Common.Tags
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Provide a set of data sets.
    /// </summary>
    public sealed class AcceptorConfiguration
    {
        /// <summary>
        /// POI identification.
        /// </summary>
        [XmlElement("POIId")]
        public PoiIdentification PoiIdentification { get; set; }

        /// <summary>
        /// Layout of information related to a device or an application to be handled by the acceptor.
        /// </summary>
        [XmlElement("DataSet")]
        public List<DataSet> DataSet { get; set; }
    }
}
