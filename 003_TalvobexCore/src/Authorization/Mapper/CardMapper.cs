/*
 * Converts card data both ways between the pinpad SDK's CardEntry and the authorization SDK's
 * CardSecurityInformation, validating each input first. MapCardEntry builds the authorization-side
 * card from a pinpad read plus optional PIN data. MapCard goes the other way and infers the card
 * type from EmvData. GetBrands keeps the card brand report from the TMS client in the BasicIoC
 * container, so the download happens only when nothing is registered yet and a sale affiliation
 * key is given.
 */
using Pinpad.Sdk.Model;
using Poi.Sdk.Authorization.Tag;
using System;
using Tms.Sdk.Client;
using Tms.Sdk.Download.Report;

namespace Talvobex.Core.Authorization.Mapper
{
    internal static class CardMapper
    {
        #region Internal methods

        /// <summary>
        /// Validates first, then copies the pinpad card's fields; EmvData and the PIN block are
        /// taken only when pin is not null, so without a pin those stay unset.
        /// </summary>
        internal static CardSecurityInformation MapCardEntry(this CardEntry pinpadCard, IPin pin)
        {
            Validate(pinpadCard, pin);

            //CardInfo
            var papiCard = new CardSecurityInformation();
            papiCard.PrimaryAccountNumber = pinpadCard.PrimaryAccountNumber;
            papiCard.PrimaryAccountNumberSequenceNumber = pinpadCard.PrimaryAccountNumberSequenceNumber;
            papiCard.Track1 = pinpadCard.Track1;
            papiCard.Track2 = pinpadCard.Track2;
            papiCard.Track3 = pinpadCard.Track3;
            papiCard.ExpirationDate = pinpadCard.ExpirationDate;
            papiCard.BrandId = pinpadCard.BrandId;
            papiCard.SecurityCode = pinpadCard.SecurityCode;

            // Pin
            if (pin != null)
            {
                papiCard.EmvData = pin.EmvData;
                papiCard.EncryptedPin = pin.PinBlock;
            }

            return papiCard;
        }

        /// <summary>
        /// Throws before any copy if card, sak, PAN or Track2 is missing.
        /// </summary>
        internal static CardEntry MapCard(this CardSecurityInformation card, string sak)
        {
            Validate(card, sak);

            var pinpadCard = new CardEntry();
            pinpadCard.BrandId = card.BrandId;
            pinpadCard.PrimaryAccountNumber = card.PrimaryAccountNumber;
            pinpadCard.PrimaryAccountNumberSequenceNumber = card.PrimaryAccountNumberSequenceNumber;
            pinpadCard.Track1 = card.Track1;
            pinpadCard.Track2 = card.Track2;
            pinpadCard.Track3 = card.Track3;
            pinpadCard.ExpirationDate = card.ExpirationDate;
            // The type comes from EmvData alone: null or an empty string gives MagneticStripe, and
            // any other value gives Emv.
            if (string.IsNullOrEmpty(card.EmvData))
                pinpadCard.Type = CardType.MagneticStripe;
            else
                pinpadCard.Type = CardType.Emv;

            return pinpadCard;
        }

        /// <summary>
        /// Returns the brand report already registered in BasicIoC. When none is registered, a null
        /// sak yields null; otherwise the report is downloaded and registered, so later calls skip
        /// the download.
        /// </summary>
        internal static Tms.Sdk.Download.Report.ICardBrandDownloadReport GetBrands(string sak = null)
        {
            var cardBrands = BasicIoC.Resolve<ICardBrandDownloadReport>();

            if (cardBrands == null)
            {
                if (sak == null)
                    return null;

                var tmsClient = BasicIoC.Resolve<ITmsClient>();

                cardBrands = tmsClient.DownloadCardBrands(sak);
                
                BasicIoC.Register<ICardBrandDownloadReport>(cardBrands);
            }

            return cardBrands;
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Checks run in order and the first failure throws, so a null card raises
        /// ArgumentNullException before any field is read.
        /// </summary>
        private static void Validate(CardEntry pinpadCard, IPin pin)
        {
            if (pinpadCard == null)
                throw new ArgumentNullException("pinpadCard");

            if (string.IsNullOrEmpty(pinpadCard.PrimaryAccountNumber))
                throw new ArgumentException("PrimaryAccountNumber on pinpadCard is null or empty.");

            if (string.IsNullOrEmpty(pinpadCard.Track2))
                throw new ArgumentException("Track2 on pinpadCard is null or empty.");

            // These three checks apply only to chip cards. The EmvData check is skipped when no
            // pin is supplied, so an EMV card with a null pin passes it.
            if (pinpadCard.Type == CardType.Emv && !pinpadCard.PrimaryAccountNumberSequenceNumber.HasValue)
                throw new InvalidOperationException("PrimaryAccountNumberSequenceNumber on pinpadCard shall be present in case of EMV card (chip&pin transaction).");

            if (pinpadCard.Type == CardType.Emv && pin != null && string.IsNullOrEmpty(pin.EmvData))
                throw new InvalidOperationException("EmvData on pin shall be present in case of EMV card (chip&pin transaction).");

            if (pinpadCard.Type == CardType.Emv && string.IsNullOrEmpty(pinpadCard.ApplicationCryptogram))
                throw new InvalidOperationException("ApplicationCryptogram on pin shall be present in case of EMV card (chip&pin transaction).");
        }

        private static void Validate(CardSecurityInformation card, string sak)
        {
            if (card == null)
                throw new ArgumentNullException("card");

            if (string.IsNullOrEmpty(sak))
                throw new ArgumentException("SAK (Sale Affiliation Key) is null or empty.");

            if (string.IsNullOrEmpty(card.PrimaryAccountNumber))
                throw new ArgumentException("PrimaryAccountNumber on card is null or empty.");

            if (string.IsNullOrEmpty(card.Track2))
                throw new ArgumentException("Track2 on card is null or empty.");
        }

        #endregion
    }
}
