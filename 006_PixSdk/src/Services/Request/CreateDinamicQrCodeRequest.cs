/*
 * Serialized body for a CreateDinamicQrCode call, using snake_case names such as idempotency_key
 * and transaction_id; AccountId from the base stays out of the contract.
 */
using Pix.Sdk.Domain;
using Pix.Sdk.Services.Interfaces;
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Request
{
    [DataContract]
    public sealed class CreateDinamicQrCodeRequest : PixRequestBase, IPixRequest
    {
        /// <summary>
        /// Values are copied here once, so changes to the entry after GetRequest do not reach this
        /// request; Amount is sent as a whole number, as the entry holds it.
        /// </summary>
        public CreateDinamicQrCodeRequest(CreateDinamicQrCodeEntry entry) : base(entry)
        {
            IdempotencyKey = entry.IdempotencyKey;
            Amount = entry.Amount;
            Key = entry.Key;
            TransactionId = entry.TransactionId;
            RequestForPayer = entry.RequestForPayer;
        }

        [DataMember(Name = "idempotency_key")]
        public string IdempotencyKey { get; set; }
        [DataMember(Name = "amount")]
        public int Amount { get; set; }
        [DataMember(Name = "key")]
        public string Key { get; set; }
        [DataMember(Name = "transaction_id")]
        public string TransactionId { get; set; }
        [DataMember(Name = "request_for_payer")]
        public string RequestForPayer { get; set; }
    }
}
