/*
 * Receipt data for a Pix payment: the amount, an optional transaction date and time, client and
 * merchant vias, merchant identification and address fields, and the transaction and EndTwoEnd
 * identifiers.
 */
using System;

namespace Talvobex.Core.Receipt
{
    public interface IPaperReceiptPix
    {
        decimal Amount { get; }
        string SystemSpecifications { get; }
        DateTime? TransactionDateTime { get; }
        string ClientVia { get; }
        string MerchantVia { get; }
        int Doc { get; }
        string MerchantDocument { get; }
        string MerchantAddress { get; }
        string MerchantCity { get; }
        string MerchantZipCode { get; }
        string MerchantName { get; }
        string ZenvaNia { get; }
        string TransactionId { get; }
        string EndTwoEndIdentification { get; }
    }
}
