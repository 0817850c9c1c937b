/*
 * Composes fixed-width paper receipt text, centered to 31 columns. PrintHeaderReceipt builds the
 * shared header with a [[VIA]] marker. The merchant and client via methods each replace that
 * marker with their own title, then append their own lines. The [[PRODUCTLABEL]], [[NSUPARCEIRO]]
 * and [[PDVPARCEIRO]] markers are left in the text by this class; GetProductLabel builds label
 * text but is not applied to the marker here. BreakLine wraps the text and PadBoth centers it.
 */
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Authorization.Tag;
using System;
using System.Text;

namespace Poi.Sdk.Common.Base
{
    public abstract class ReportBase
    {
        private string PrintHeaderReceipt(IPaperReceipt receipt)
        {
            StringBuilder printText = new StringBuilder();

            // A null merchant name still yields a line of 31 spaces.
            printText.AppendLine(PadBoth(receipt.MerchantName ?? "", 31, ' '));
            printText.AppendLine(PadBoth(receipt.MerchantDocument ?? "", 31, ' '));
            // Null address parts turn into empty text between the commas.
            // A wrapped address already ends in a line break.
            printText.AppendLine(BreakLine(receipt.MerchantAddress + ", " + receipt.MerchantCity + ", " + receipt.MerchantZipCode, 31, true).TrimEnd('\r', '\n'));
            printText.AppendLine("[[VIA]]");

            printText.AppendLine("[[PRODUCTLABEL]]");

            // The card line appears only when a masked card number is present. A null date makes
            // "?." yield null, which concatenates as empty text, leaving the number followed by a
            // trailing space.
            if (!String.IsNullOrEmpty(receipt.MaskedPrimaryAccountNumber))
                printText.AppendLine(PadBoth(receipt.MaskedPrimaryAccountNumber + " " + receipt.TransactionDateTime?.ToString("dd/MM/yyyy HH:mm"), 31, ' '));

            return printText.ToString();
        }
        /// <summary>
        /// Merchant copy: the SC and authorisation line comes first, then the transaction key. The
        /// reading label is added only when the reading type is not the zero value.
        /// </summary>
        protected virtual string PrintMerchantVia(IPaperReceipt receipt)
        {
            var printText = new StringBuilder(PrintHeaderReceipt(receipt)
                .Replace("[[VIA]]", PadBoth("BRAVAPAY - Via ESTABELECIMENTO", 31, ' ')));

            if (!string.IsNullOrEmpty(receipt.AuthorisationCode))
            {
                printText.AppendLine("SC:" + receipt.ZenvaNia + "       AUT:" + receipt.AuthorisationCode);
            }
            else
            {
                printText.AppendLine("SC:" + receipt.ZenvaNia);
            }
            printText.AppendLine("Bravapay ID:" + receipt.AcquirerTransactionKey);

            if (receipt.CardReadingType != 0)
            {
                printText.AppendLine(String.Format("DOC:[[NSUPARCEIRO]]    {0}", GetLabelCardReading(receipt.CardReadingType)));
            }
            else
            {
                printText.AppendLine("DOC:[[NSUPARCEIRO]]");
            }

            printText.AppendLine("TERMINAL PDV: [[PDVPARCEIRO]]");
            return printText.ToString();
        }

        /// <summary>
        /// Client copy puts the transaction key before SC and always writes the DOC label. An
        /// unmapped reading type gives an empty label, which leaves trailing spaces after the
        /// marker.
        /// </summary>
        protected virtual string PrintClientVia(IPaperReceipt receipt)
        {
            var printText = new StringBuilder(PrintHeaderReceipt(receipt)
                .Replace("[[VIA]]", PadBoth("BRAVAPAY - Via CLIENTE", 31, ' ')));
            printText.AppendLine("Bravapay ID:" + receipt.AcquirerTransactionKey);
            printText.AppendLine(String.Format("DOC:[[NSUPARCEIRO]]    {0}", GetLabelCardReading(receipt.CardReadingType)));

            if (!String.IsNullOrEmpty(receipt.AuthorisationCode))
            {
                printText.AppendLine("SC:" + receipt.ZenvaNia + "       AUT:" + receipt.AuthorisationCode);
            }
            else
            {
                printText.AppendLine("SC:" + receipt.ZenvaNia);
            }

            printText.AppendLine("TERMINAL PDV: [[PDVPARCEIRO]]");
            return printText.ToString();
        }

        /// <summary>
        /// Builds the label from the brand, the prepaid flag, the installment plan and the reading
        /// mode. For example, brand VISA with merchant installments, 3 payments and chip gives
        /// "VISA SEM JUROS - 3 - CHIP". A prepaid non-voucher contactless read with no installments
        /// gives "VISA Pré-Pago A VISTA - NFC".
        /// </summary>
        protected string GetProductLabel(Poi.Sdk.Authorization.Report.IPaperReceipt receipt)
        {
            string productLabel = String.Empty;
            string installmentType = String.Empty;

            productLabel += receipt.BrandName;

            if (receipt.IsPrepaid && !receipt.IsVoucher)
                installmentType += " Pré-Pago";

            if (!String.IsNullOrEmpty(installmentType))
                productLabel += installmentType;

            if (receipt.InstallmentType != InstallmentType.None)
            {
                if (receipt.InstallmentType == InstallmentType.Merchant)
                    productLabel += " SEM JUROS";
                else if (receipt.InstallmentType == InstallmentType.Issuer)
                    productLabel += " COM JUROS";

                if (receipt.TotalNumberOfPayments > 0)
                    productLabel += String.Format(" - {0}", receipt.TotalNumberOfPayments);
            }
            else if (!receipt.IsVoucher)
            {
                // A voucher without installments gets no payment wording at all.
                productLabel += " A VISTA";
            }

            // Reading modes other than the four below add no suffix.
            switch (receipt.CardReadingType)
            {
                case CardReadingMode.MagneticStripe:
                    productLabel += " - TARJA";
                    break;
                case CardReadingMode.Chip:
                    productLabel += " - CHIP";
                    break;
                case CardReadingMode.Contactless:
                case CardReadingMode.EMVProximityReader:
                    productLabel += " - NFC";
                    break;
            }

            return productLabel;
        }

        /// <summary>
        /// Wraps greedily at spaces. Text no longer than len is returned as is, with no line break;
        /// otherwise every output line ends in a line break and keeps a trailing space. The counter
        /// adds each word plus one space and flushes the buffer once it reaches len, then restarts
        /// at that word's length. With len 10, "aaaa bbbb cccc" gives "aaaa " and "bbbb cccc " on
        /// two lines.
        /// </summary>
        protected string BreakLine(string merchantAddress, int len, bool HasPadBoth = false)
        {
            if (merchantAddress.Length <= len)
                return merchantAddress;

            char split = ' ';

            StringBuilder txtBreakLine = new StringBuilder();
            string[] linesSplited = merchantAddress.Split(split);
            string breakLineTemp = string.Empty;
            int lengthMerchantAddress = 0;

            foreach (var line in linesSplited)
            {
                lengthMerchantAddress += (line.Length + 1);
                if (lengthMerchantAddress >= len)
                {
                    txtBreakLine.AppendLine(HasPadBoth ? PadBoth(breakLineTemp, len, ' ') : breakLineTemp);
                    breakLineTemp = String.Empty;
                    lengthMerchantAddress = line.Length;
                }
                breakLineTemp += line + split;
            }

            if (!String.IsNullOrEmpty(breakLineTemp))
                txtBreakLine.AppendLine(HasPadBoth ? PadBoth(breakLineTemp, len, ' ') : breakLineTemp);

            return txtBreakLine.ToString();
        }

        protected static string PadBoth(string str, int length, char character = ' ')
        {
            // Centers the text by padding left to half the gap plus the text length, then right to
            // the full length, so the odd space goes on the right: "ABC" at 10 becomes 3 spaces,
            // ABC, then 4 spaces. Text longer than length is returned unchanged, not cut.
            return str.PadLeft((((length - str.Length) / 2) + str.Length), character).PadRight(length, character);
        }

        /// <summary>
        /// Returns "ONL:" followed by CHIP, MAG or NFC, or an empty string for any other reading
        /// mode. The result is always a string, though it is typed as object.
        /// </summary>
        protected object GetLabelCardReading(CardReadingMode cardReadingType)
        {
            var cardReadingLabel = String.Empty;
            if (cardReadingType == CardReadingMode.Chip)
                cardReadingLabel = "CHIP";
            if (cardReadingType == CardReadingMode.MagneticStripe)
                cardReadingLabel = "MAG";
            if (cardReadingType == CardReadingMode.EMVProximityReader || cardReadingType == CardReadingMode.Contactless)
                cardReadingLabel = "NFC";

            if (String.IsNullOrEmpty(cardReadingLabel)) return String.Empty;

            return "ONL:" + cardReadingLabel;
        }
    }
}
