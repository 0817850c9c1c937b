using System;

using Pinpad.Sdk.Model;

namespace MicroPos.Core
{
    /// <summary>
    /// Representa as informações comuns entre um cartão de crédito com chip ou tarja magnética.
    /// </summary>
    public interface ICard
    {
        /// <summary>
        /// The brand and card data common to chip and magnetic-stripe cards, as read by the pinpad.
        /// </summary>
        int BrandId { get; }
        string BrandName { get; }
        string CardholderName { get; }
        DateTime ExpirationDate { get; }
        string MaskedPrimaryAccountNumber { get; }
        CardType Type { get; }
        string ApplicationId { get; }
        /// <summary>
        /// Settable, unlike the other members, so it can be filled in after the card is read.
        /// </summary>
        string ApplicationCryptogram { get; set; }

        // Soments é verdadeiro se o cartão pedir senha para ser executada a transação.
        bool NeedsPassword { get; }
    }
}
