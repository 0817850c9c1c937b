/*
 * Pairs a CreateDinamicQrCode request with its response; TransactionId comes from the response, so
 * success under BasePixReport means the reply carried a non-blank transaction_id.
 */
using Pix.Sdk.Report.Interfaces;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Services.Response;

namespace Pix.Sdk.Report
{
    public sealed class CreateDinamicQrCodeReport : BasePixReport, IPixReport
    {
        private CreateDinamicQrCodeRequest request;
        private CreateDinamicQrCodeResponse response;

        public CreateDinamicQrCodeReport(CreateDinamicQrCodeRequest request, CreateDinamicQrCodeResponse response)
        {
            this.request = request;
            this.response = response;
        }

        public override string TransactionId => response.TransactionId;
    }
}
