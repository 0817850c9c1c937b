/*
 * Identifies a Pix transaction and account for a status query. Values are stored unchecked, and
 * the empty constructor leaves both null.
 */
using Talvobex.Core.Authorization;
using Poi.Sdk.Authorization.Report;

namespace Talvobex.Core.Domain.Status
{
    public class StatusEntryPix : Interface.IStatusEntryPix
    {
        public string TransactionId { get; set; }
        public string AccountId { get; set; }

        public StatusEntryPix(string transactionId, string accountId)
        {
            TransactionId = transactionId;
            AccountId = accountId;
        }

        public StatusEntryPix()
        {

        }
    }
}
