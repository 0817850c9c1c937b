/*
 * Collects the values for a CreateDinamicQrCode call; GetRequest passes the entry to
 * CreateDinamicQrCodeSpecification and returns a CreateDinamicQrCodeRequest, which copies all five
 * values when it is built, so later edits to the entry do not reach that request.
 */
using Pix.Sdk.Services.Interfaces;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Specification;

namespace Pix.Sdk.Domain
{
    public sealed class CreateDinamicQrCodeEntry : PixEntryBase
    {
        public string IdempotencyKey { get; set; }
        public int Amount { get; set; }
        public string Key { get; set; }
        public string TransactionId { get; set; }
        public string RequestForPayer { get; set; }

        public override IPixRequest GetRequest()
        {
            CreateDinamicQrCodeSpecification specification = new CreateDinamicQrCodeSpecification();
            specification.IsSatisfiedBy(this);
            return new CreateDinamicQrCodeRequest(this);
        }
    }
}
