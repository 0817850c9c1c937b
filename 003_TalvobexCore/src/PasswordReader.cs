/*
 * Asks the pinpad for the cardholder's PIN for a card produced by CardReader, choosing chip or
 * magnetic-stripe PIN entry from the card's reading type. It needs the concrete Card class to
 * reach the unmasked account number and reports the outcome through the provider's last command
 * status.
 */
using Pinpad.Sdk;
using Pinpad.Sdk.Commands;
using Pinpad.Sdk.Model;
using System;
using Poi.Sdk.Authorization.Report;
using Talvobex.CrossPlatform;

namespace Talvobex.Core
{
    class PasswordReader : IDisposable
    {
        internal IPinpadTransaction PinpadTransactionProvider { get; private set; }

        public PasswordReader(IPinpadTransaction pinpadTransaction)
        {
            PinpadTransactionProvider = pinpadTransaction;
        }

        public ResponseStatus Read(out IPin pinInfo, ICard cardInfo, decimal amount, string EmvTagData = null, string EmvTagOptional = null, Action<IBaseResponse, string[]> callback = null)
        {
            pinInfo = null;

            // Any ICard that is not a Card yields Timeout and no PIN.
            if (!(cardInfo is Card))
            {
                return ResponseStatus.Timeout;
            }

            String pan;
            // A missing raw entry or an empty account number throws instead of returning a status.
            if ((cardInfo as Card).rawCard != null && !String.IsNullOrEmpty((cardInfo as Card).rawCard.PrimaryAccountNumber))
            {
                pan = (cardInfo as Card).rawCard.PrimaryAccountNumber;
            }
            else
            {
                throw new InvalidOperationException("Raw instance of card read is null or has invalid PAN value.");
            }

            CrossPlatformController.Logger.Debug($"card type is '{cardInfo.Type}' and fallback is {cardInfo.IsFallback}");

            // A chip read without fallback forwards the EMV tag data. A magnetic-stripe card, or a
            // chip card read in fallback, sends empty tag strings instead. An Undefined type reads
            // no PIN, leaves pinInfo null, and still returns whatever status the provider last
            // recorded.
            if (cardInfo.Type == Poi.Sdk.Authorization.Tag.CardReadingMode.Chip && !cardInfo.IsFallback)
            {
                pinInfo = PinpadTransactionProvider.ReadPassword(amount, pan, Pinpad.Sdk.Model.CardType.WITHCONTACT, EmvTagData, EmvTagOptional, callback);
            }
            else if (cardInfo.Type == Poi.Sdk.Authorization.Tag.CardReadingMode.MagneticStripe
                || (cardInfo.Type == Poi.Sdk.Authorization.Tag.CardReadingMode.Chip && cardInfo.IsFallback))
            {
                pinInfo = PinpadTransactionProvider.ReadPassword(amount, pan, Pinpad.Sdk.Model.CardType.MAGNETIC_STRIP, "", "", callback);
            }

            CrossPlatformController.Logger.Debug($"Last Command Status: '{PinpadTransactionProvider.LastCommandStatus}'");

            return PinpadTransactionProvider.LastCommandStatus;
        }

        public void Dispose()
        {
            // Only suppresses finalization; the pinpad provider is not disposed here.
            GC.SuppressFinalize(this);
        }
    }
}
