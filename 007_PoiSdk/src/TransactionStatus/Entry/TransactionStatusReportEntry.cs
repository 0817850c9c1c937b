/*
 * Holds the keys for a transaction status lookup. The request builder uses the acquirer keys when
 * any are set, and the initiator keys otherwise.
 */
using System.Collections.Generic;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Completion.Report;


namespace Poi.Sdk.TransactionStatus.Entry
{
    public sealed class TransactionStatusReportEntry
    {
        public string SaleAffiliationKey { get; set; }
        public List<string> AcquirerTransactionKey { get; set; }
        public List<string> InitiatorTransactionKey { get; set; }
    }
}
