/*
 * Carries the details of one card transaction receipt: the amounts, card and brand data, acquirer
 * and initiator keys, merchant identity and address, and the client and merchant copy texts.
 * InstallmentType and AccountType come from the imported Poi.Sdk authorization namespaces. It is a
 * positional record, so two instances compare equal when every property matches. Its properties
 * are set once through the constructor, can be changed afterwards only by code in this assembly,
 * and are read-only everywhere else.
 */
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;

namespace AutoTEF.Service.Models;

/// <summary>
/// Each positional parameter is redeclared as a property below, so the compiler does not generate
/// its own init-only property for it. Equality, ToString and Deconstruct use the declared
/// properties instead.
/// </summary>
public record ReceiptResponse(
    string AcquirerTransactionKey,
    string Aid,
    decimal Amount,
    string Arqc,
    decimal? AvailableBalance,
    string BrandName,
    string CardholderName,
    string InitiatorTransactionKey,
    InstallmentType InstallmentType,
    int TotalNumberOfPayments,
    string MaskedPrimaryAccountNumber,
    string SystemSpecifications,
    DateTime? TransactionDateTime,
    AccountType? TransactionType,
    string ClientVia,
    string MerchantVia,
    string CardReadingType,
    bool CardNeedsPassword,
    string AuthorisationCode,
    string MessageDisplay,
    bool IsVoucher,
    string MerchantDocument,
    string MerchantAddress,
    string MerchantCity,
    string MerchantZipCode,
    decimal? TotalAmountReversal,
    string MerchantName,
    string CNE,
    string RetrievalReferenceNumber,
    string ProductBrandCard,
    string ZenvaNia)
{
    /// <summary>
    /// Each initializer copies the parameter of the same name. The internal setter lets code in
    /// this assembly change a value after construction, while code outside it can neither assign
    /// the property nor change it through a with-expression.
    /// </summary>
    public string AcquirerTransactionKey { get; internal set; } = AcquirerTransactionKey;
    public string Aid { get; internal set; } = Aid;
    public decimal Amount { get; internal set; } = Amount;
    public string Arqc { get; internal set; } = Arqc;
    /// <summary>
    /// A null value means no balance was supplied, whereas a zero is a real balance of zero.
    /// </summary>
    public decimal? AvailableBalance { get; internal set; } = AvailableBalance;
    public string BrandName { get; internal set; } = BrandName;
    public string CardholderName { get; internal set; } = CardholderName;
    public string InitiatorTransactionKey { get; internal set; } = InitiatorTransactionKey;
    public InstallmentType InstallmentType { get; internal set; } = InstallmentType;
    public int TotalNumberOfPayments { get; internal set; } = TotalNumberOfPayments;
    public string MaskedPrimaryAccountNumber { get; internal set; } = MaskedPrimaryAccountNumber;
    public string SystemSpecifications { get; internal set; } = SystemSpecifications;
    /// <summary>
    /// The date and time, the account type and the reversal total are nullable, so each can be left
    /// unset without inventing a default value.
    /// </summary>
    public DateTime? TransactionDateTime { get; internal set; } = TransactionDateTime;
    public AccountType? TransactionType { get; internal set; } = TransactionType;
    public string ClientVia { get; internal set; } = ClientVia;
    public string MerchantVia { get; internal set; } = MerchantVia;
    public string CardReadingType { get; internal set; } = CardReadingType;
    public bool CardNeedsPassword { get; internal set; } = CardNeedsPassword;
    public string AuthorisationCode { get; internal set; } = AuthorisationCode;
    public string MessageDisplay { get; internal set; } = MessageDisplay;
    public bool IsVoucher { get; internal set; } = IsVoucher;
    public string MerchantDocument { get; internal set; } = MerchantDocument;
    public string MerchantAddress { get; internal set; } = MerchantAddress;
    public string MerchantCity { get; internal set; } = MerchantCity;
    public string MerchantZipCode { get; internal set; } = MerchantZipCode;
    public decimal? TotalAmountReversal { get; internal set; } = TotalAmountReversal;
    public string MerchantName { get; internal set; } = MerchantName;
    public string CNE { get; internal set; } = CNE;
    public string RetrievalReferenceNumber { get; internal set; } = RetrievalReferenceNumber;
    public string ProductBrandCard { get; internal set; } = ProductBrandCard;
    public string ZenvaNia { get; internal set; } = ZenvaNia;
}
