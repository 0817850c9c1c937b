using System;
using Poi.Sdk.Authorization.Tag;

namespace Poi.Sdk.Authorization.Report
{
    /// <summary>
    /// Card data read on the terminal, mostly from the listed tags.
    /// </summary>
    public interface ICard
    {
        /// <summary>
        /// Entry Variable - It is obtained from Tag FC30
        /// </summary>
        int BrandId { get; }
        /// <summary>
        /// Entry Variable - It is obtained from Tag DF8129 - is attributed nothing when is GiftCard
        /// </summary>
        string BrandName { get; }

        /// <summary>
        /// Entry Variable - It is obtained from Tag  57
        /// </summary>
        string CardholderName { get; }
        /// <summary>
        /// Entry Variable - It is obtained from Tag  5F24
        /// </summary>
        DateTime ExpirationDate { get; }
        /// <summary>
        /// Entry Variable - It is obtained from Tag  5A
        /// </summary>
        string MaskedPrimaryAccountNumber { get; }
        /// <summary>
        /// Entry Variable - It is obtained from Tag  FC31
        /// </summary>
        string Bin { get; }

        /// <summary>
        /// Entry Variable - It is obtained from Tag  FC2D
        /// </summary>
        CardReadingMode Type { get; }
        /// <summary>
        /// Entry Variable - It is obtained from Tag  FC2D
        /// </summary>
        CardReadingMode ReadingMode { get; }
        /// <summary>
        /// Entry Variable - It is obtained from Tag  FC2F
        /// </summary>
        string ApplicationId { get; } 

        /// <summary>
         /// Return Variable - setup is attributed in pinpad result
        /// </summary>
        string ApplicationCryptogram { get; set; }

        /// <summary>
        /// Entry Variable - It is obtained from Tag  FC2C
        /// </summary>
        bool NeedsPassword { get; }

        /// <summary>
        /// Entry Variable - It is obtained from Tag  FC26
        /// </summary>
        int? PrimaryAccountNumberSequenceNumber { get; }

        /// <summary>
        /// Entry Variable - It is obtained from Tag  FC22
        /// </summary>
        bool IsFallback { get; }

        /// <summary>
        /// Entry Variable - It is obtained from Tag  FC2A
        /// </summary>
        bool IsVoucher { get; }

        /// <summary>
        /// Entry Variable - It is informed by interface
        /// </summary>
        bool IsCardBrandFull { get; }

        /// <summary>
        /// Entry Variable - It is obtained from Tag  DF803A
        /// </summary>
        bool IsTicket { get; }

        /// <summary>
        /// Entry Variable - It is obtained from Tag DF80E1
        /// </summary>
        string RecIdx { get; }

        /// <summary>
        /// Entry Variable - It is obtained from Tag  DF803B
        /// </summary>
        bool NeedsCaptureTransaction { get; }//DF803B

        /// <summary>
        /// Entry Variable - It is obtained from Tag  DF80E0
        /// </summary>
        string CapkIdx { get; }//DF80E0

        /// <summary>
        /// Entry Variable - It is obtained from Tag  DF8108
        /// </summary>
        string MaskedStartingNumber { get; }//DF8108

        /// <summary>
        /// Used to detect ticket cards and printed on ticket receipts; it must be non-null for
        /// voucher cards.
        /// </summary>
        string ProductBrand { get; }
    }
}
