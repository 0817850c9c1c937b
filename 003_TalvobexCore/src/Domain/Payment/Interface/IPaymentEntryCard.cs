using System.Collections.Generic;

using Talvobex.Core.Domain.Payment.Type;
using Poi.Sdk.Common.Tag;

namespace Talvobex.Core.Domain.Payment.Interface
{
    /// <summary>
    /// A card payment entry. Splits can only be added through AddSplit, since the list is
    /// read-only.
    /// </summary>
    public interface IPaymentEntryCard : IPaymentEntry
    {
        /// <summary>
        /// Tipo do produto do cartão.
        /// </summary>
        ProductCardType ProductCard { get; }

        /// <summary>
        /// Informações sobre parelamento.
        /// </summary>
        InstallmentCard Installment { get; }

        /// <summary>
        /// Valor flag para habilitar transações restritas.
        /// </summary>
        bool IsRestrictedSaleVoucher { get; }

        /// <summary>
        /// Dados de divisão de pagamento.
        /// </summary>
        IReadOnlyList<SplitPaymentCard> SplitPayments { get; }

        /// <summary>
        /// Método para adicionar um split de um pagamento em cartão de crédito/debito.
        /// </summary>
        /// <param name="recipientIdentification">Cnpj de quem recebe o split.</param>
        /// <param name="partialAmount">Valor do split.</param>
        /// <param name="splitType">Tipo de split: 0 - Subordinado/Secundaria, 1 - Independente/Primária.</param>
        /// <param name="Liable">True/False para seleção de resposabilidade.</param>
        /// <param name="ChargeProcessingFee">True/False para cobrar taxas de processamento.</param>
        /// <param name="ChargeRemainderFee">True/False para cobrar taxas sobre sobra.</param>
        void AddSplit(string recipientIdentification, int partialAmount, SplitType splitType = SplitType.Percentage, bool Liable = false, bool ChargeProcessingFee = false, bool ChargeRemainderFee = false);
    }
}
