/*
 * Builds the client and merchant copies of a Pix receipt as plain text in a column 31 characters
 * wide. Both copies start with the header from PrintHeaderReceipt, then list the date, SC, ID,
 * transaction, DOC, PDV and total lines, and differ only in their title line. PadBoth centres a
 * line and BreakLine wraps longer text at spaces. ClientVia and MerchantVia rebuild the text on
 * every read from the current property values.
 */
using System;
using System.Text;

namespace Talvobex.Core.Receipt
{
    public class PaperReceiptPix : IPaperReceiptPix
    {
        public decimal Amount { get; internal set; }
        public string SystemSpecifications { get; internal set; }

        public DateTime? TransactionDateTime { get; internal set; }
        public string ClientVia => PrintClientVia();
        public string MerchantVia => PrintMerchantVia();

        public int Doc { get; internal set; }

        #region Merchant Info
        public string MerchantDocument { get; internal set; }
        public string MerchantAddress { get; internal set; }
        public string MerchantCity { get; internal set; }
        public string MerchantZipCode { get; internal set; }
        public string MerchantName { get; internal set; }
        public string TransactionId { get; internal set; }
        public string EndTwoEndIdentification { get; internal set; }
        public string ZenvaNia { get; internal set; }
        #endregion


        #region Private Methods
        /// <summary>
        /// A null name or document prints as an empty centred line. In the address line a null
        /// field concatenates as empty text between the commas.
        /// </summary>
        private string PrintHeaderReceipt()
        {
            var stringBuilderReceipt = new StringBuilder();

            stringBuilderReceipt.AppendLine(PadBoth(MerchantName ?? "", 31));
            stringBuilderReceipt.AppendLine(PadBoth(MerchantDocument ?? "", 31));
            stringBuilderReceipt.AppendLine(BreakLine(MerchantAddress + ", " + MerchantCity + ", " + MerchantZipCode, 31, true));

            return stringBuilderReceipt.ToString();
        }

        public string PrintClientVia()
        {
            var stringBuilderReceipt = new StringBuilder(PrintHeaderReceipt());

            stringBuilderReceipt.AppendLine(string.Empty);
            stringBuilderReceipt.AppendLine(PadBoth("EXEMPLO - VIA CLIENTE", 31));
            stringBuilderReceipt.AppendLine(PadBoth("Pagamento por PIX", 31));
            stringBuilderReceipt.AppendLine(string.Empty);

            // A null TransactionDateTime prints as an empty line, since Nullable<T>.ToString
            // returns an empty string when there is no value.
            stringBuilderReceipt.AppendLine(PadBoth(TransactionDateTime.ToString(), 31));

            stringBuilderReceipt.AppendLine(BreakLine("SC: " + ZenvaNia, 31));
            stringBuilderReceipt.AppendLine(BreakLine("ID: " + EndTwoEndIdentification, 31));
            stringBuilderReceipt.AppendLine(BreakLine("Transação: " + TransactionId, 31));

            stringBuilderReceipt.AppendLine("DOC: [[NSUPARCEIRO]]");
            stringBuilderReceipt.AppendLine("PDV: [[PDVPARCEIRO]]");
            stringBuilderReceipt.AppendLine("TOTAL:              " + Amount.ToString("C"));

            return stringBuilderReceipt.ToString();
        }

        public string PrintMerchantVia()
        {
            var stringBuilderReceipt = new StringBuilder(PrintHeaderReceipt());

            stringBuilderReceipt.AppendLine(string.Empty);
            stringBuilderReceipt.AppendLine(PadBoth("EXEMPLO - VIA ESTABELECIMENTO", 31));
            stringBuilderReceipt.AppendLine(PadBoth("Pagamento por PIX", 31));
            stringBuilderReceipt.AppendLine(string.Empty);

            stringBuilderReceipt.AppendLine(PadBoth(TransactionDateTime.ToString(), 31));

            stringBuilderReceipt.AppendLine(BreakLine("SC: " + ZenvaNia, 31));
            stringBuilderReceipt.AppendLine(BreakLine("ID: " + EndTwoEndIdentification, 31));
            stringBuilderReceipt.AppendLine(BreakLine("Transação: " + TransactionId, 31));
            stringBuilderReceipt.AppendLine("DOC: [[NSUPARCEIRO]]");
            stringBuilderReceipt.AppendLine("PDV: [[PDVPARCEIRO]]");
            stringBuilderReceipt.AppendLine("TOTAL:              " + Amount.ToString("C"));

            return stringBuilderReceipt.ToString();
        }

        /// <summary>
        /// Text of at most len characters comes back unchanged, with no centring even when
        /// HasPadBoth is set and no line break. Longer text comes back as lines that each end in a
        /// line break, so the caller's AppendLine leaves an empty line after it.
        /// </summary>
        protected string BreakLine(string merchantAddress, int len, bool HasPadBoth = false)
        {
            if (merchantAddress.Length <= len)
                return merchantAddress;

            char split = ' ';
            StringBuilder stringBuilder = new StringBuilder();
            string[] v = merchantAddress.Split(split);
            var line = string.Empty;

            var fullLen = 0;
            foreach (var adr in v)
            {
                // Each word counts its length plus one separator, and reaching len flushes the
                // line built so far. With len 31 and three 10-letter words the sums are 11, 22 and
                // 33, so the third word starts a second line.
                fullLen += adr.Length + 1;
                if (fullLen >= len)
                {
                    stringBuilder.AppendLine(!HasPadBoth ? line : PadBoth(line, len));
                    line = string.Empty;
                    fullLen = adr.Length;
                }
                line += adr + split;
            }
            if (!string.IsNullOrEmpty(line))
                stringBuilder.AppendLine(!HasPadBoth ? line : PadBoth(line, len));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Half the free space, rounded down, goes to the left and the rest to the right. For
        /// example, "PIX" in 31 gets padLeft 28 / 2 + 3 = 17, which gives 14 spaces on each side.
        /// Text longer than length comes back unchanged.
        /// </summary>
        protected static string PadBoth(string str, int length, char character = ' ')
        {
            int padLeft = (length - str.Length) / 2 + str.Length;

            return str.PadLeft(padLeft, character).PadRight(length, character);
        }
        #endregion
    }
}
