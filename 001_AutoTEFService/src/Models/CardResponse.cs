/*
 * Immutable record grouping card data read from the card, including a CardType from the Pinpad SDK
 * and a password flag.
 */
using Pinpad.Sdk.Model;

namespace AutoTEF.Service.Models;

public record CardResponse(int BrandId, string BrandName, string CardholderName,
    DateTime ExpirationDate, string MaskedPrimaryAccountNumber, CardType Type,
    string ApplicationId, string ApplicationCryptogram, bool NeedsPassword);
