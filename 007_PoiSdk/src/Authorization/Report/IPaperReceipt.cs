using Poi.Sdk.Authorization.Tag;
using Poi.Sdk.Authorization.TypeCode;
using System;

namespace Poi.Sdk.Authorization.Report
{
    /// <summary>
    /// Data a printed receipt is built from, plus the two rendered copies.
    /// </summary>
    public interface IPaperReceipt
    {

        string CardholderName { get; }

        decimal Amount { get; }

        AccountType? TransactionType { get; }

        InstallmentType InstallmentType { get; }

        string MaskedPrimaryAccountNumber { get; }

        string BrandName { get; }

        /// <summary>
        /// AID - Application Identifier da resposta.
        /// </summary>
        string Aid { get; }

        /// <summary>
        /// ARQC - Application Request Cryptogram resposta.
        /// </summary>
        string Arqc { get; }

        string AcquirerTransactionKey { get; }

        string InitiatorTransactionKey { get; }

        /// <summary>
        /// System Name Variable - It is obtained from a input initSetter, input SystemName
        /// </summary>
        string SystemSpecifications { get; }

        /// <summary>
        /// Código do estabelecimento no adquirente
        /// </summary>
        string ZenvaNia { get; }

        decimal? AvailableBalance { get; }

        DateTime? TransactionDateTime { get; }

        /// <summary>
        /// Via Cliente
        /// </summary>
        string ClientVia { get; }

        /// <summary>
        /// Via Estabelecimento
        /// </summary>
        string MerchantVia { get; }

        /// <summary>
        /// Leitura do cartão
        /// </summary>
        CardReadingMode CardReadingType { get; }

        /// <summary>
        /// Cartão necessita senha
        /// </summary>
        bool CardNeedsPassword { get; }

        /// <summary>
        /// Código de autorização
        /// </summary>
        string AuthorisationCode { get; }

        /// <summary>
        /// Mensagem no display
        /// </summary>
        string MessageDisplay { get; }

        /// <summary>
        /// Número total de parcelas
        /// </summary>
        int TotalNumberOfPayments { get; }

        /// <summary>
        /// Entry Variable - Campo C68 Settado Autorização Offline - As valores disponíveis são S ou N
        /// </summary>
        bool IsVoucher { get; }
        /// <summary>
        /// These members have no documented meaning beyond their names.
        /// </summary>
        int Doc { get; }
        string CNE { get; }
        string MerchantDocument { get; }
        string MerchantAddress { get; }
        string MerchantCity { get; }
        string MerchantZipCode { get; }
        decimal? TotalAmountReversal { get; }
        string MerchantName { get; }
        string RetrievalReferenceNumber { get; }
        string ProductBrandCard { get; }
        /// <summary>
        /// Set from the voucher flag and a TICKET brand match, not from ICard.IsTicket.
        /// </summary>
        bool IsTicket { get; }
        bool IsPrepaid { get; }
        bool IsCardBrandFull { get; }
    }
}
