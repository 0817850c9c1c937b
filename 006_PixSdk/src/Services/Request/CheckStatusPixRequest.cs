/*
 * Carries only the entry; TransactionId and the base AccountId are both ignored by the data
 * contract, so no member of it is serialized.
 */
using Pix.Sdk.Domain;
using Pix.Sdk.Services.Interfaces;
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Request
{
    [DataContract]
    public sealed class CheckStatusPixRequest : PixRequestBase,IPixRequest
    {
        [IgnoreDataMember]
        public string TransactionId => ((CheckStatusPixEntry)_entry).TransactionId;

        public CheckStatusPixRequest(CheckStatusPixEntry checkStatusPixEntry) : base(checkStatusPixEntry)
        {
        }
    }
}
