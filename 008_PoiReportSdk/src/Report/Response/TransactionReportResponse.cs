/*
 * Result of posting a transaction report: a Success flag and a MessageList. Implementing both
 * interfaces lets PoiReportService's Post constrain it and SendTransaction return it as
 * ITransactionPoiReport.
 */
using PoiReport.Sdk.Service.Interface;
using PoiReport.Sdk.Report.Interface;
using System.Runtime.Serialization;

namespace PoiReport.Sdk.Report.Response
{
    public class TransactionReportResponse : ITransactionPoiReport , IPoiReportResponse
    {        
        [DataMember]
        public Structure.MessageListStructure MessageList { get; set; }

        [DataMember]
        public bool Success { get; set; }
    }
}
