/*
 * Configures the AutoMapper conversions between the service's request and response models and the
 * payment SDK types. It covers card authorization and cancellation, PIX payment, status and
 * cancellation, and the reports that come back from each. The constructor registers each map once.
 * AutoMapper then uses the split, installment, card, receipt and calendar maps for nested members
 * of the top-level maps. Two helper methods turn free-text account and split types into enum
 * members and fall back to a fixed default instead of failing.
 */
using System;
using AutoMapper;
using Talvobex.Core.Authorization;
using Talvobex.Core.Domain.Cancel;
using Talvobex.Core.Domain.Payment;
using Talvobex.Core.Domain.Status;
using Talvobex.Core.Receipt;
using Talvobex.Core.Transaction.Interfaces;
using Pix.Sdk.Services.Structure;
using Poi.Sdk.Authorization;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using Poi.Sdk.Cancellation.Entry;
using Poi.Sdk.Cancellation.Report;
using Poi.Sdk.Common.Tag;
using AutoTEF.Service.Models;

namespace AutoTEF.Service.Mappings;

public class MappingProfile : Profile
{
    /// <summary>
    /// Registration order within the constructor does not matter, because AutoMapper resolves
    /// nested maps when the configuration is built rather than as each CreateMap runs.
    /// </summary>
    public MappingProfile()
    {
        // When the request has no installment, a new InstallmentRequest(0, 1) is substituted, so
        // the destination gets an Installment from the InstallmentRequest map instead of null.
        // Splits elements are converted one by one with the SplitRequest map.
        CreateMap<TransactionRequest, TransactionEntry>()
            .ForMember(dst => dst.CaptureTransaction, map => map.MapFrom(src => src.CaptureTransaction))
            .ForMember(dst => dst.Type, map => map.MapFrom(src => MapperAccountType(src.AccountType)))
            .ForMember(dst => dst.Amount, map => map.MapFrom(src => src.Amount))
            .ForMember(dst => dst.InitiatorTransactionKey, map => map.MapFrom(src => src.InitiatorTransactionKey))
            .ForMember(dst => dst.HasAlcoholicDrink, map => map.MapFrom(src => src.HasAlcoholicDrink))
            .ForMember(dst => dst.Splits, map => map.MapFrom(src => src.Splits))
            .ForMember(dst => dst.Installment, 
                map => map.MapFrom(src => src.Installment ?? new InstallmentRequest(0, 1)));
        
        // Cancellation reuses the same SplitRequest map for its splits, so any change to that map
        // affects both payments and cancellations.
        CreateMap<CancelRequest, CancellationEntry>()
            .ForMember(dst => dst.AcquirerTransactionKey, map => map.MapFrom(src => src.AcquirerTransactionKey))
            .ForMember(dst => dst.Amount, map => map.MapFrom(src => src.Amount))
            .ForMember(dst => dst.Splits, map => map.MapFrom(src => src.Splits));

        // SplitType is resolved by MapperSplitType for every split element, so a split type sent
        // as free text still lands on an enum member.
        CreateMap<SplitRequest, SplitPayments>()
                .ForMember(dst => dst.Amount, map => map.MapFrom(src => src.Amount))
                .ForMember(dst => dst.SplitType, map => map.MapFrom(src => MapperSplitType(src.SplitType)))
                .ForMember(dst => dst.ChargeProcessingFee, map => map.MapFrom(src => src.ChargeProcessingFee))
                .ForMember(dst => dst.ChargeRemainderFee, map => map.MapFrom(src => src.ChargeRemainderFee))
                .ForMember(dst => dst.RecipientIdentification, map => map.MapFrom(src => src.RecipientIdentification))
                .ForMember(dst => dst.Liable, map => map.MapFrom(src => src.Liable));
        
        // A Type of 0 becomes InstallmentType.None. Any other number is cast without a range
        // check, so it must equal the numeric value of the intended InstallmentType member.
        CreateMap<InstallmentRequest, Installment>()
                .ForMember(dst => dst.Type, map =>
                    map.MapFrom(src => src.Type == 0 ? InstallmentType.None : (InstallmentType)src.Type))
                .ForMember(dst => dst.TotalNumberOfPayments, map => map.MapFrom(src => src.Number));

        // The PIX request models use lower-camel property names, and each one is paired explicitly
        // with its SDK entry property.
        CreateMap<TransactionPixRequest, PaymentEntryPix>()
            .ForMember(dst => dst.AccountId, map =>
                    map.MapFrom(src => src.accountId))
            .ForMember(dst => dst.PixKey, map =>
                map.MapFrom(src => src.pixKey))
            .ForMember(dst => dst.PixMessage, map =>
                map.MapFrom(src => src.pixMessage))
            .ForMember(dst => dst.AdditionalInformation, map =>
                map.MapFrom(src => src.additionalInformation))
            .ForMember(dst => dst.Amount, map =>
                map.MapFrom(src => src.amount));

        CreateMap<PixStatusRequest, StatusEntryPix>()
            .ForMember(dst => dst.TransactionId, map =>
                map.MapFrom(src => src.transactionId))
            .ForMember(dst => dst.AccountId, map =>
                map.MapFrom(src => src.accountId));

        // EndTwoEnd is fed from endTwoEndIdentification, whose name differs, so this pairing has
        // to stay explicit.
        CreateMap<PixCancelRequest, CancelEntryPix>()
            .ForMember(dst => dst.AccountId, map =>
                map.MapFrom(src => src.accountId))
            .ForMember(dst => dst.EndTwoEnd, map =>
                map.MapFrom(src => src.endTwoEndIdentification))
            .ForMember(dst => dst.TransactionId, map =>
                map.MapFrom(src => src.transactionId))
            .ForMember(dst => dst.Amount, map =>
                map.MapFrom(src => src.amount));

        // No members are configured, so CardResponse is filled only from source members that
        // AutoMapper matches by name convention. Any other member keeps its default value.
        CreateMap<ICard, CardResponse>()
            ;

        CreateMap<IPaperReceipt, ReceiptResponse>()
            ;

        // This map converts the Calendar member of the PIX payment report further down.
        CreateMap<CalendarStructure, CalendarResponse>()
            .ForMember(dst => dst.expiration, map =>
                map.MapFrom(src => src.Expiration))
            .ForMember(dst => dst.createdIn, map =>
                map.MapFrom(src => src.CreatedIn))
            ;


        // receipt and card go through the IPaperReceipt and ICard maps above. The other
        // TransactionResponse members depend on name matching.
        CreateMap<IAuthorizationReport, TransactionResponse>()
                .ForMember(dst=>dst.receipt, map=>
                    map.MapFrom(src=>src.Receipt))
                .ForMember(dst=>dst.card, map=>
                    map.MapFrom(src=>src.Card))
                .ForMember(dst=>dst.brandName, map=>
                    map.MapFrom(src=>src.BrandName))
            ;

        // calendar is converted with the CalendarStructure map. The remaining members copy scalar
        // report values under lower-camel names.
        CreateMap<IReportPartnerPixPayment, TransactionPixResponse>()
            .ForMember(dst => dst.calendar, map =>
                map.MapFrom(src => src.Calendar))
            .ForMember(dst => dst.transactionId, map =>
                map.MapFrom(src => src.TransactionId))
            .ForMember(dst => dst.amount, map =>
                map.MapFrom(src => src.Amount))
            .ForMember(dst => dst.createdIn, map =>
                map.MapFrom(src => src.CreatedIn))
            .ForMember(dst => dst.qrCodeContent, map =>
                map.MapFrom(src => src.QrCodeContent))
            .ForMember(dst => dst.qrCodeImage, map =>
                map.MapFrom(src => src.QrCodeImage))
            .ForMember(dst => dst.responseCode, map =>
                map.MapFrom(src => src.ResponseCode))
            .ForMember(dst => dst.responseReason, map =>
                map.MapFrom(src => src.ResponseReason))
            .ForMember(dst => dst.wasSuccessfull, map =>
                map.MapFrom(src => src.WasSuccessfull));
        
        // Like the card and receipt maps, this relies entirely on name matching, with no members
        // configured.
        CreateMap<IPaperReceiptPix, ReceiptPixResponse>()
            ;

        // receipt is converted with whichever registered map matches the source and destination
        // member types.
        CreateMap<IReportPartnerPixStatus, PixStatusResponse>()
            .ForMember(dst => dst.responseCode, 
                map => map.MapFrom(src => src.ResponseCode))
            .ForMember(dst => dst.responseReason, 
                map => map.MapFrom(src => src.ResponseReason))
            .ForMember(dst => dst.wasSuccessfull, 
                map => map.MapFrom(src => src.WasSuccessfull))
            .ForMember(dst => dst.statusPaymentPix, 
                map => map.MapFrom(src => src.StatusPaymentPix))
            .ForMember(dst => dst.endTwoEndIdentification, 
                map => map.MapFrom(src => src.EndTwoEndIdentification))
            .ForMember(dst => dst.transactionId, map => 
                map.MapFrom(src => src.TransactionId))
            .ForMember(dst => dst.isExpired, map =>
                map.MapFrom(src => src.IsExpired))
            .ForMember(dst => dst.expirationDate, map =>
                map.MapFrom(src => src.ExpirationDate))
            .ForMember(dst => dst.receipt, map =>
                map.MapFrom(src => src.Receipt));

        // Only the listed members are set explicitly. Any other PixCancelResponse member depends
        // on name matching.
        CreateMap<IReportPartnerPixCancel, PixCancelResponse>()
            .ForMember(dst => dst.transactionId, map =>
                map.MapFrom(src => src.TransactionId))
            .ForMember(dst => dst.endTwoEndIdentification, map =>
                map.MapFrom(src => src.EndTwoEndIdentification))
            .ForMember(dst => dst.amount, map =>
                map.MapFrom(src => src.Amount))
            .ForMember(dst => dst.responseCode, map =>
                map.MapFrom(src => src.ResponseCode))
            .ForMember(dst => dst.responseReason, map =>
                map.MapFrom(src => src.ResponseReason))
            .ForMember(dst => dst.wasSuccessfull, map =>
                map.MapFrom(src => src.WasSuccessfull))
            ;

        // Mirrors the authorization report map and reuses the card and receipt maps for the
        // cancellation report.
        CreateMap<ICancellationReport, CancelResponse>()
            .ForMember(dst => dst.brandName, 
                map => map.MapFrom(src => src.BrandName))
            .ForMember(dst => dst.receipt, 
                map => map.MapFrom(src => src.Receipt))
            .ForMember(dst => dst.card, 
                map => map.MapFrom(src => src.Card));
        
    }

    /// <summary>
    /// Returns the enum member name in lower case. For a value with no named member, ToString
    /// yields the number as text, for example "7".
    /// </summary>
    public string MapperCardReadingType(CardReadingMode cardReadingType)
    {
        return cardReadingType.ToString().ToLower();
    }
    
    /// <summary>
    /// Converts text to AccountType and returns AccountType.Default for null, empty, numeric or
    /// unrecognised input. It is called once per mapped TransactionRequest.
    /// </summary>
    public AccountType MapperAccountType(string accountType)
    {
        // The numeric check must come first. Enum.TryParse also accepts numbers and would return
        // them even when no member has that value. int.TryParse accepts surrounding spaces and a
        // sign, so " -3" counts as numeric.
        var isDigit = int.TryParse(accountType, out _);
        
        if (isDigit || string.IsNullOrEmpty(accountType))
            return AccountType.Default;
        
        // The parse ignores case, so any casing of a member name matches. A whitespace-only string
        // is not numeric and matches no name, so it reaches the fallback below.
        if (Enum.TryParse(typeof(AccountType), accountType.ToLower(), true, out var accountEnum))
            return (AccountType)accountEnum;
        
        return AccountType.Default; // Default fallback
    }

    /// <summary>
    /// Follows the same rules as MapperAccountType. Null, empty, numeric and unrecognised strings
    /// all give SplitType.Percentage, so a numeric split type can never choose a member.
    /// </summary>
    public SplitType MapperSplitType(string splitType)
    {
        var isDigit = int.TryParse(splitType, out _);
        
        if (isDigit || string.IsNullOrEmpty(splitType))
            return SplitType.Percentage;
        
        // This is the same case-insensitive name match as in MapperAccountType. Only text that
        // names a SplitType member escapes the Percentage fallback.
        if (Enum.TryParse(typeof(SplitType), splitType.ToLower(), true, out var splitEnum))
            return (SplitType)splitEnum;

        return SplitType.Percentage; // Default fallback
    }

}
