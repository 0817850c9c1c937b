/*
 * Holds the TransactionId copied from the entry; it and AccountId are ignored by the data
 * contract, so nothing of it is serialized.
 */
using System.Runtime.Serialization;
using Pix.Sdk.Domain;
using Pix.Sdk.Services.Interfaces;

namespace Pix.Sdk.Services.Request
{
    [DataContract]
    public sealed class GetDinamicQrCodeRequest : PixRequestBase, IPixRequest
    {
        public GetDinamicQrCodeRequest(GetDinamicQrCodeEntry entry) : base(entry)
        {
            TransactionId = entry.TransactionId;
        }

        [IgnoreDataMember]
        public string TransactionId { get; set; }
    }
}
