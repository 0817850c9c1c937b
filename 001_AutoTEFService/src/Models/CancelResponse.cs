/*
 * Cancellation reply: brand name with nested receipt and card records.
 */
namespace AutoTEF.Service.Models;

public record CancelResponse(string brandName, ReceiptResponse receipt, CardResponse card);
