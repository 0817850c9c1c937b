/*
 * Immutable PIX result record with calendar, QR code content and image, response code, reason and
 * success flag.
 */
namespace AutoTEF.Service.Models;
public record TransactionPixResponse(CalendarResponse calendar, string transactionId, decimal amount, DateTime createdIn, string qrCodeContent, string qrCodeImage, string responseCode, string responseReason, bool wasSuccessfull);
