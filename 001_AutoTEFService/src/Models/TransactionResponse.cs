/*
 * Immutable record grouping a brand name with receipt and card responses.
 */
namespace AutoTEF.Service.Models;

public record TransactionResponse(string brandName, ReceiptResponse receipt, CardResponse card);
