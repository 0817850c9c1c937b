/*
 * Holds the input for one cancellation: the sale and transaction keys, amount, terminal and
 * partner details, splits, reason code and account type. The client checks it against a
 * specification, then turns it into a request. When AcquirerTransactionKey is non-empty, the
 * request uses the acquirer-key form; otherwise it uses the initiator-key form. The automatic
 * cancel after a failed authorization fills it from the authorization entry.
 */
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.Common.Tag;
using System.Collections.Generic;

namespace Poi.Sdk.Cancellation.Entry
{
    public sealed class CancellationEntry
    {
        public string SaleAffiliationKey { get; set; }
        public string AcquirerTransactionKey { get; set; }
        public string InitiatorTransactionKey { get; set; }
        public decimal Amount { get; set; }
        public bool CaptureTransaction { get; set; }
        public string TerminalManufacturer { get; set; }
        public string TerminalModel { get; set; }
        public string SystemName { get; set; }
        public string CompanyName { get; set; }
        public string ShortNamePartner { get; set; }
        public string VersionNumber { get; set; }
        public string SerialNumber { get; set; }
        public List<SplitPayments> Splits { get; set; }
        public string ReasonCode { get; set; }
        public AccountType TransactionType { get; set; }
        /// <summary>
        /// Only code in this assembly can set Card. Outside callers get the card back as null
        /// unless the SDK sets it.
        /// </summary>
        public ICard Card { get; internal set; }

        /// <summary>
        /// The defaults apply before any object initializer runs, so an initializer that sets
        /// CaptureTransaction or ReasonCode replaces them.
        /// </summary>
        public CancellationEntry()
        {
            this.CaptureTransaction = true;
            this.ReasonCode = "4000";
        }
    }
}
