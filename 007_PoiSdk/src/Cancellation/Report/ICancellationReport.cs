/*
 * Describes a cancellation result, extending IReportBase with the amount, card, brand and receipt.
 * CreateReceipt builds the receipt from merchant details. SendCancellationReceipt takes atk, an
 * activation report and an email. Both methods let card be omitted.
 */
using Poi.Sdk.Authorization.Report;
using Poi.Sdk.Common.Base;
using Tms.Sdk.interfaces;

namespace Poi.Sdk.Cancellation.Report
{
    public interface ICancellationReport : IReportBase
    {
        decimal? AmountCanceled { get; }

        IPaperReceipt Receipt { get; }

        string BrandName { get; }

        ICard Card { get; }

        void CreateReceipt(string zenvaNia, string merchantAddress, string merchantCity, string merchantZipCode,
            string merchantDocument, string merchantName, string rrn =  null, ICard card = null);

        void SendCancellationReceipt(string atk, IActivationReport merchant, string email, ICard card = null);
    }
}
