namespace Tms.Sdk.Common.Base
{
    using System.Xml.Serialization;
    using Tags;

    /// <summary>
    /// Xml serializable abstract class for request.
    /// This class correspond to request from TMS Legacy (does not include POI containers)
    /// </summary>
    public abstract class AbstractRequest : AbstractSerielizableIso20022
    {
        /// <summary>
        /// The status data
        /// </summary>
        [XmlElement("StsRpt")]
        public StatusReportData Data { get; set; }

        public AbstractRequest()
        {
            // Every request starts with a header and an empty report body, so subclasses only fill
            // them.
            Data = new StatusReportData();
            Data.Header = new Header()
            {
                CreationDateTime = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                FormatVersion = "2.0",
            };
            Data.StatusReport = new StatusReportBody();
        }
    }
}
