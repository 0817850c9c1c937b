/*
 * A card brand download report: IReport results plus the list of brands.
 */
namespace Tms.Sdk.Download.Report
{
    using System.Collections.Generic;
    using Tms.Sdk.Download.Tags;
    using Tms.Sdk.interfaces;

    public interface ICardBrandDownloadReport : IReport
    {
        IList<CardBrand> BrandCollection { get; }
    }
}
