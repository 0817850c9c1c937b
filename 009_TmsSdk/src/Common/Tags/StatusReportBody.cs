namespace Tms.Sdk.Common.Tags
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Report body: the terminal identity plus the data sets it reports.
    /// </summary>
    public sealed class StatusReportBody
    {
        /// <summary>
        /// Identification of a party.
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
