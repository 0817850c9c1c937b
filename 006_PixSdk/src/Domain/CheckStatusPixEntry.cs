/*
 * Describes a status lookup by TransactionId; GetRequest passes the entry to
 * CheckStatusPixSpecification, then wraps it in a CheckStatusPixRequest that reads the id back
 * from the entry.
 */
using Pix.Sdk.Services.Interfaces;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Specification;

namespace Pix.Sdk.Domain
{
    public sealed class CheckStatusPixEntry : PixEntryBase
    {
        public string TransactionId { get; set; }

        public override IPixRequest GetRequest()
        {
            CheckStatusPixSpecification specification = new CheckStatusPixSpecification();
            specification.IsSatisfiedBy(this);
            return new CheckStatusPixRequest(this);
        }
    }
}
