/*
 * Data contract for one dynamic QR code record, the element type of the list that
 * GetDinamicQrCodeImpl in BankServiceClient returns. Each property maps to a snake_case JSON key
 * through DataMember. Timestamps such as created_at, paid_at and canceled_at are kept as raw
 * strings, so callers must parse them themselves. Only amount and expiration are read as integers.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Structure
{
    [DataContract]
    public sealed class DinamicQrCodeStructure
    {
        [DataMember(Name = "account_id")]
        public string AccountId { get; set; }

        [DataMember(Name = "additional_data")]
        public List<string> AdditionalData { get; set; }

        /// <summary>
        /// Read as an integer, unlike the string-typed amounts in AmountStructure and
        /// GiveBackStructure.
        /// </summary>
        [DataMember(Name = "amount")]
        public int Amount { get; set; }

        [DataMember(Name = "canceled_at")]
        public string CanceledAt { get; set; }

        [DataMember(Name = "change_amount")]
        public string ChangeAmount { get; set; }

        [DataMember(Name = "created_at")]
        public string CreatedAt { get; set; }

        [DataMember(Name = "created_by")]
        public string CreatedBy { get; set; }

        [DataMember(Name = "customer")]
        public CustomerStructure Customer { get; set; }

        [DataMember(Name = "expiration")]
        public int Expiration { get; set; }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "inbound_pix_payments")]
        public List<string> InboundPixPayments { get; set; }

        [DataMember(Name = "key")]
        public string Key { get; set; }

        [DataMember(Name = "key_type")]
        public string KeyType { get; set; }

        [DataMember(Name = "location")]
        public string Location { get; set; }

        [DataMember(Name = "paid_at")]
        public string PaidAt { get; set; }

        [DataMember(Name = "purpose")]
        public string Purpose { get; set; }

        [DataMember(Name = "qr_code_content")]
        public string QrCodeContent { get; set; }

        [DataMember(Name = "qr_code_image")]
        public string QrCodeImage { get; set; }

        [DataMember(Name = "request_for_payer")]
        public string RequestForPayer { get; set; }

        [DataMember(Name = "request_id")]
        public string RequestId { get; set; }

        /// <summary>
        /// Kept as raw text; unlike GiveBackStructure.Status, no enum mapping is done here.
        /// </summary>
        [DataMember(Name = "status")]
        public string Status { get; set; }

        [DataMember(Name = "transaction_id")]
        public string TransactionId { get; set; }

        [DataMember(Name = "updated_at")]
        public string UpdatedAt { get; set; }
    }
}
