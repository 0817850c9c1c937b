/*
 * Immutable report of one authorisation exchange. It holds the success flag, the request and
 * response XML, the response code and reason, the encoding name and a network time value, all set
 * once through the constructor.
 */
using Poi.Sdk.Common.Base;
using Poi.Sdk.Common.Report;

namespace Poi.Sdk.Authorization.Report
{
    public class AuthorizationPoiReport : IReportBase
    {
        public string Enconding { get; } = "UTF8";

        public AuthorizationPoiReport(
            bool wasSuccessful,
            string xmlRequest,
            string xmlResponse,
            string responseReason,
            string responseCode,
            string enconding,
            long networkConnOnItfTime)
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
        /// Copies every field of an existing IReport and adds the network time passed in. The
        /// report argument must be non-null.
        /// </summary>
        public static IReportBase Get(IReport report, long networkConnOnItfTime) =>
            new AuthorizationPoiReport(
                report.WasSuccessful,
                report.XmlRequest,
                report.XmlResponse,
                report.ResponseReason,
                report.ResponseCode,
                report.Enconding,
                networkConnOnItfTime);
    }
}
