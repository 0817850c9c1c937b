/*
 * Turns a downloaded card-brand report into the pinpad's brand list, one PinpadCardBrand per
 * downloaded brand, in the same order. Each brand's kind decides its transaction type and its
 * full, voucher and PAT flags. Its BIN ranges are copied across one by one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Talvobex.Core.Transaction.Operations;
using Pinpad.Sdk.Model;
using Tms.Sdk.Download.Report;
using Tms.Sdk.Download.TypeCodes;

namespace Talvobex.Core.Transaction.Mapper
{
    /// <summary>
    /// Informacoes da bandeira no pinpad...
    /// </summary>
    internal static class BrandMapper
    {
        /// <summary>
        /// Extension method on the download report; returns a new list, empty when BrandCollection
        /// is empty.
        /// </summary>
        public static IList<PinpadCardBrand> ToPinpadCardBrand(this ICardBrandDownloadReport self)
        {
            IList<PinpadCardBrand> pinpadCardBrands = new List<PinpadCardBrand>();
            foreach (var cardBrand in self.BrandCollection)
            {
                PinpadCardBrand pinpadCardBrand = new PinpadCardBrand();
                // Debit and Credit map straight across and are marked full. A brand type outside
                // the three cases sets no type or flags, but still gets its description, id and
                // ranges below.
                switch (cardBrand.BrandType)
                {
                    case CardBrandType.Debit:
                        pinpadCardBrand.BrandType = TransactionType.Debit;
                        pinpadCardBrand.IsCardBrandFull = true;
                        break;

                    case CardBrandType.Credit:
                        pinpadCardBrand.BrandType = TransactionType.Credit;
                        pinpadCardBrand.IsCardBrandFull = true;
                        break;

                    case CardBrandType.Van:
                        // Van brands are tested in order and the first match wins. PAT makes a
                        // debit voucher. A description containing "CREDIT" (which also covers
                        // "CREDITO") makes credit, so "VAN CREDITO DEBITO" is credit. A
                        // description containing "DEBITO" makes debit.
                        if (cardBrand.IsPat)
                        {
                            pinpadCardBrand.IsVoucher = true;
                            pinpadCardBrand.IsPat = true;
                            pinpadCardBrand.BrandType = TransactionType.Debit;
                        }
                        else if (cardBrand.Description.ToUpper().Contains("CREDITO") ||
                                 cardBrand.Description.ToUpper().Contains("CREDIT"))
                        {
                            pinpadCardBrand.BrandType = TransactionType.Credit;
                        }
                        else if (cardBrand.Description.ToUpper().Contains("DEBITO"))
                        {
                            pinpadCardBrand.BrandType = TransactionType.Debit;
                        }
                        else
                        {
                            // A Van brand that is not PAT and whose description has neither credit
                            // nor debit text becomes a debit voucher without the PAT flag.
                            pinpadCardBrand.IsVoucher = true;
                            pinpadCardBrand.BrandType = TransactionType.Debit;
                        }
                        break;
                }

                pinpadCardBrand.Description = cardBrand.Description;
                pinpadCardBrand.Id = cardBrand.Id;
                // Each brand gets a fresh range collection. TefBrandId is cast to int and
                // DataSetVersion to decimal, and the min/max bounds become the initial/final
                // range.
                pinpadCardBrand.Ranges = new Collection<PinpadBinRange>();
                foreach (var range in cardBrand.Ranges)
                {
                    PinpadBinRange pinpadBinRange = new PinpadBinRange();
                    pinpadBinRange.TefBrandId = (int)range.TefBrandId;
                    pinpadBinRange.DataSetVersion = (decimal)range.DataSetVersion;
                    pinpadBinRange.InitialRange = range.MinRange;
                    pinpadBinRange.FinalRange = range.MaxRange;
                    pinpadCardBrand.Ranges.Add(pinpadBinRange);
                }
                pinpadCardBrands.Add(pinpadCardBrand);
            }

            return pinpadCardBrands;
        }
    }
}
