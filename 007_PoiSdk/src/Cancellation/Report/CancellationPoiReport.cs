/*
 * Holds a fixed snapshot of a cancellation outcome: success flag, raw request and response XML,
 * response code and reason, encoding, and the network time handed in by the caller. Get copies
 * these values out of any IReport and pairs them with a measured network time. The result is a
 * read-only IReportBase.
 */
using Poi.Sdk.Common.Base;
using Poi.Sdk.Common.Report;

namespace Poi.Sdk.Cancellation.Report
{
    public class CancellationPoiReport : IReportBase
    {
        public CancellationPoiReport(bool wasSuccessful, string xmlRequest, string xmlResponse,
                                     string responseReason, string responseCode, string enconding, long networkConnOnItfTime)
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
        /// <summary>
        /// The constructor always assigns this property, so the "UTF8" initializer is replaced by
        /// whatever value is passed in, null included.
        /// </summary>
        public string Enconding { get; } = "UTF8";
        public long NetworkConnOnItfTime { get; }

        public static IReportBase Get(IReport report, long networkConnOnItfTime)
        {
            return new CancellationPoiReport(report.WasSuccessful, report.XmlRequest, report.XmlResponse, 
                                             report.ResponseReason, report.ResponseCode, report.Enconding, networkConnOnItfTime);
        }
    }
}
