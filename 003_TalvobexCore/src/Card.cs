/*
 * Wraps a raw pinpad card entry behind ICard. Most values pass straight through, while the masked
 * card numbers, the BIN and the reading mode are derived from the stored entry. Every property
 * reads the shared rawCard field, which PasswordReader also reads directly to get the full account
 * number. The sak argument is checked by the public-facing constructor but not stored.
 */
using Talvobex.Core.Authorization.Mapper;
using Talvobex.Core.Extension;
using Talvobex.Core.Transaction;
using Talvobex.Core.Transaction.Mapper;
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.Staging;
using Pinpad.Sdk;
using Pinpad.Sdk.Model;
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Authorization.Tag;
using System;
using System.Text;

namespace Talvobex.Core
{
    class Card : ICard
    {
        /// <summary>
        /// Internal so that code elsewhere in the assembly, such as PasswordReader, can reach the
        /// unmasked account number.
        /// </summary>
        internal CardEntry rawCard;

        public int BrandId => rawCard.BrandId;

        public string BrandName => rawCard.BrandName;

        public string CardholderName => rawCard.CardholderName;

        public DateTime ExpirationDate => rawCard.ExpirationDate;

        public string MaskedPrimaryAccountNumber
        {
            get
            {
                // The result is the first six digits, then nine asterisks, then four digits ending
                // at position min(length, 19). For a 16-digit number, pos is 16, so the result is
                // digits 1 to 6, nine asterisks and digits 13 to 16, 19 characters in all. The
                // number needs at least six digits for the first Substring.
                var value = new StringBuilder(rawCard.PrimaryAccountNumber.Substring(0, 6));
                for (int i = 0; i < 9; i++)
                    value = value.Append('*');

                int pos = 0;

                // A number longer than 19 digits shows digits 16 to 19 rather than its own last
                // four.
                if (rawCard.PrimaryAccountNumber.Length > 19)
                {
                    pos = 19;
                }
                else
                {
                    pos = rawCard.PrimaryAccountNumber.Length;
                }

                value = value.Append(rawCard.PrimaryAccountNumber.Substring(pos - 4, 4));

                return value.ToString();
            }
        }

        public string MaskedStartingNumber
        {
            get
            {
                var value = new StringBuilder();
                // Twelve asterisks followed by the four digits ending at position min(length, 16).
                // A 19-digit number therefore shows digits 13 to 16, and the result is always 16
                // characters.
                for (int i = 0; i < 12; i++)
                    value = value.Append('*');

                int pos = 0;

                if (rawCard.PrimaryAccountNumber.Length > 16)
                {
                    pos = 16;
                }
                else
                {
                    pos = rawCard.PrimaryAccountNumber.Length;
                }

                value = value.Append(rawCard.PrimaryAccountNumber.Substring(pos - 4, 4));
                return value.ToString();
            }
        }

        /// <summary>
        /// The first eight digits, so the number must have at least eight.
        /// </summary>
        public string Bin => rawCard.PrimaryAccountNumber.Substring(0, 8);

        public CardReadingMode Type
        {
            get
            {
                // A contact card read without fallback counts as chip. A magnetic-stripe card, or
                // a contact card read in fallback, counts as magnetic stripe. Any other card type
                // is Undefined.
                if (rawCard.Type == CardType.WITHCONTACT && !rawCard.IsFallback)
                {
                    return CardReadingMode.Chip;
                }
                else if (rawCard.Type == CardType.MAGNETIC_STRIP
                    || (rawCard.Type == CardType.WITHCONTACT && rawCard.IsFallback))
                {
                    return CardReadingMode.MagneticStripe;
                }
                else
                {
                    return CardReadingMode.Undefined;
                }
            }
        }

        public CardReadingMode ReadingMode
        {
            get
            {
                // Reads rawCard.ReadingMode rather than rawCard.Type. A contactless read without
                // fallback reports Contactless, and every other case uses the Type result.
                if (rawCard.ReadingMode == CardType.CONTACTLESS && !rawCard.IsFallback)
                {
                    return CardReadingMode.Contactless;
                }
                return Type;
            }
        }

        public string ApplicationId => rawCard.ApplicationId;

        public string ApplicationCryptogram
        {
            get
            {
                return rawCard.ApplicationCryptogram;
            }
            set
            {
                // Writes through to the raw entry, so PasswordReader and other holders of the same
                // entry see the new value.
                rawCard.ApplicationCryptogram = value;
            }
        }

        public bool NeedsPassword
        {
            get { return rawCard.NeedsPassword; }
            private set { rawCard.NeedsPassword = value; }
        }

        public int? PrimaryAccountNumberSequenceNumber => rawCard.PrimaryAccountNumberSequenceNumber;

        public bool IsFallback => rawCard.IsFallback;

        public bool IsVoucher => rawCard.IsVoucher;

        public bool IsCardBrandFull => rawCard.IsCardBrandFull;

        public bool IsTicket => rawCard.IsTicket;

        public string RecIdx => rawCard.RecIdx;

        public bool NeedsCaptureTransaction
        {
            get
            {
                // True only for voucher cards whose brand name contains one of the two uppercase
                // substrings; the match is case-sensitive.
                if (rawCard.IsVoucher)
                {
                    if (rawCard.BrandName.Contains("TICKET") || rawCard.BrandName.Contains("SODEXO"))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public string ProductBrand {
            get
            {
                // An empty product brand is reported as null, so callers test for null only.
                return (string.IsNullOrEmpty(rawCard.ProductBrand) ? null : rawCard.ProductBrand);
            }
        }
        public string CapkIdx => rawCard.CapkIdx;

        public bool CardHasBeenRead
        {
            // Both constructors set rawCard, so this is false only if internal code later clears
            // the field.
            get { return rawCard != null; }
        }

        /// <summary>
        /// Rejects a null entry and an empty sak before the entry is stored.
        /// </summary>
        internal Card(CardEntry rawCard, string sak)
        {
            if (rawCard == null)
            {
                throw new ArgumentNullException(nameof(rawCard));
            }

            if (string.IsNullOrEmpty(sak))
            {
                throw new ArgumentException("sak is null or empty");
            }
            this.rawCard = rawCard;

        }

        /// <summary>
        /// Builds a card around a new CardEntry without the null and sak checks of the other
        /// constructor.
        /// </summary>
        internal Card()
        {
            rawCard = new CardEntry();
        }
    }
}
