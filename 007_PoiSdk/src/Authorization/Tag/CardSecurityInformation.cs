/*
 * Card values as plain properties without XML attributes: account and expiry, track and chip data,
 * security code and encrypted PIN. The sequence number is nullable, so a missing value is distinct
 * from zero.
 */
using System;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class CardSecurityInformation
    {
        public string PrimaryAccountNumber { get; set; }
        public int? PrimaryAccountNumberSequenceNumber { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string Track1 { get; set; }
        public string Track2 { get; set; }
        public string Track3 { get; set; }
        public string EmvData { get; set; }
        public string SecurityCode { get; set; }
        public string EncryptedPin { get; set; }
        public int BrandId { get; set; }
    }
}
