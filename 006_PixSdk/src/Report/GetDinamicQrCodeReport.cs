/*
 * Pairs a GetDinamicQrCode request with a list response; unlike the other reports it implements
 * IPixReport directly and has no TransactionId.
 */
using Pix.Sdk.Report.Interfaces;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Services.Response;

namespace Pix.Sdk.Report
{
    public class GetDinamicQrCodeReport : IPixReport
    {
        private GetDinamicQrCodeRequest request;
        private GetListResponse<Services.Structure.DinamicQrCodeStructure> response;

        public GetDinamicQrCodeReport(GetDinamicQrCodeRequest request, GetListResponse<Services.Structure.DinamicQrCodeStructure> response)
        {
            this.request = request;
            this.response = response;
        }

        /// <summary>
        /// True when Data holds at least one item; the response and its Data must be non-null.
        /// </summary>
        public bool WasSuccessful => response.Data.Count > 0;
    }
}
