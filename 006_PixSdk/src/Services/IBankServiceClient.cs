/*
 * Defines one call per operation, each taking its entry type and returning the matching report,
 * such as CheckStatusPixEntry to CheckStatusPixReport.
 */
using Pix.Sdk.Report;
using Pix.Sdk.Domain;

namespace Pix.Sdk.Services
{
    public interface IBankServiceClient
    {
        CheckStatusPixReport CheckStatus(CheckStatusPixEntry entry);
        CreatePixReport CreateTransaction(CreatePixEntry entry);
        GiveBackPixReport GivebackTransaction(GiveBackPixEntry entry);
        GetDinamicQrCodeReport GetDinamicQrCode(GetDinamicQrCodeEntry entry);
        CreateDinamicQrCodeReport CreateDinamicQrCode(CreateDinamicQrCodeEntry entry);
    }
}
