/*
 * Card transaction request record that adds defaults and a computed flag.
 */
using System.Text.Json.Serialization;

namespace AutoTEF.Service.Models;

public record TransactionRequest(decimal Amount, string InitiatorTransactionKey, InstallmentRequest Installment, string AccountType, bool HasAlcoholicDrink, List<SplitRequest> Splits)
{
    /// <summary>
    /// Redeclared with an internal setter, so only this assembly can change it after construction.
    /// </summary>
    public bool HasAlcoholicDrink { get; internal set; } = HasAlcoholicDrink;
    /// <summary>
    /// True unless an initializer sets it.
    /// </summary>
    public bool CaptureTransaction { get; init; } = true;
    /// <summary>
    /// A null or empty Splits gives false, and this flag is kept out of JSON.
    /// </summary>
    [JsonIgnore] public bool HasSplit => Splits?.Any() == true;
}
