/*
 * Keeps the entry a subclass was built from. IgnoreDataMember keeps that entry out of the
 * serialized payload.
 */
using System.Runtime.Serialization;
using PoiReport.Sdk.Report.Entry;

namespace PoiReport.Sdk.Report.Request
{
    [DataContract]
    public class BaseTransactionPoiReportRequest
    {
        [IgnoreDataMember]
        protected BasePoiReport _basePoiReport;

        protected BaseTransactionPoiReportRequest(BasePoiReport entry)
        {
            _basePoiReport = entry;
        }
    }
}
