/*
 * Cancellation body: acquirer key, amount, split list, transaction type and PanMask string.
 */
namespace AutoTEF.Service.Models;

public record CancelRequest(string AcquirerTransactionKey, decimal Amount, List<SplitRequest> Splits, string TransactionType, string PanMask);
