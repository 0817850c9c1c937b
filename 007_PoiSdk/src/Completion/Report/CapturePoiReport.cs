/*
 * Packages a finished capture exchange as an immutable report. It copies the outcome fields from
 * any IReport and adds the network timing supplied by the caller.
 */
using Poi.Sdk.Common.Base;
using Poi.Sdk.Common.Report;

namespace Poi.Sdk.Completion.Report
{
    public class CapturePoiReport : IReportBase
    {
        /// <summary>
        /// The constructor always overwrites this initializer, so a null argument yields null, not
        /// UTF8.
        /// </summary>
        public string Enconding { get; } = "UTF8";
        public CapturePoiReport(bool wasSuccessful, string xmlRequest, string xmlResponse, string responseReason, string responseCode, string enconding, long networkConnOnItfTime)
        {
            WasSuccessful = wasSuccessful;
            XmlRequest = xmlRequest;
            XmlResponse = xmlResponse;
            ResponseReason = responseReason;
            ResponseCode = responseCode;
            Enconding = enconding;
            NetworkConnOnItfTime = networkConnOnItfTime;
        }

        public bool WasSuccessful { get; }
        public string XmlRequest { get; }
        public string XmlResponse { get; }
        public string ResponseReason { get; }
        public string ResponseCode { get; }
        public long NetworkConnOnItfTime { get; }

        /// <summary>
        /// Reads each field of the source report once, so the result is a snapshot taken at call
        /// time.
        /// </summary>
        public static IReportBase Get(IReport report, long networkConnOnItfTime)
        {
            var obj = new CapturePoiReport(report.WasSuccessful, report.XmlRequest, report.XmlResponse, report.ResponseReason, report.ResponseCode, report.Enconding, networkConnOnItfTime);
            return obj;
        }
    }
}
