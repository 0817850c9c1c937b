/*
 * Names the transaction, EndTwoEndIdentification and amount to give back; GetRequest passes the
 * entry to GiveBackPixSpecification and builds a GiveBackPixRequest, which formats Amount and
 * reads both ids from the entry.
 */
using Pix.Sdk.Services.Interfaces;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Specification;

namespace Pix.Sdk.Domain
{
    public sealed class GiveBackPixEntry : PixEntryBase
    {
        public string TransactionId { get; set; }
        public string EndTwoEndIdentification { get; set; }
        public decimal Amount { get; set; }

        public override IPixRequest GetRequest()
        {
            GiveBackPixSpecification specification = new GiveBackPixSpecification();
            specification.IsSatisfiedBy(this);
            return new GiveBackPixRequest(this);
        }
    }
}
