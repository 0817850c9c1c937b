/*
 * Immutable PIX request record; lowercase parameters give lowercase property names.
 */
namespace AutoTEF.Service.Models;
public record TransactionPixRequest(string accountId, string pixKey, string pixMessage, Dictionary<string, string> additionalInformation, decimal amount);
