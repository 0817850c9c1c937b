/*
 * Describes a lookup by TransactionId; GetRequest passes the entry to
 * GetDinamicQrCodeSpecification, then builds a GetDinamicQrCodeRequest that copies the id.
 */
using Pix.Sdk.Services.Interfaces;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Specification;

namespace Pix.Sdk.Domain
{
    public sealed class GetDinamicQrCodeEntry : PixEntryBase
    {
        public string TransactionId { get; set; }

        public override IPixRequest GetRequest()
        {
            GetDinamicQrCodeSpecification specification = new GetDinamicQrCodeSpecification();
            specification.IsSatisfiedBy(this);
            return new GetDinamicQrCodeRequest(this);
        }
    }
}
