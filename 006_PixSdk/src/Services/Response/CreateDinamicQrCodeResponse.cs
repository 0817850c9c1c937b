/*
 * Reply to a CreateDinamicQrCode call carrying only transaction_id, which
 * CreateDinamicQrCodeReport uses to judge success.
 */
using Pix.Sdk.Services.Interfaces;
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Response
{
    [DataContract]
    public sealed class CreateDinamicQrCodeResponse : IPixResponse
    {
        [DataMember(Name = "transaction_id")]
        public string? TransactionId { get; set; }
    }
}
