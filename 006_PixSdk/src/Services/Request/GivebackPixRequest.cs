/*
 * Serializes only the amount, as "valor"; TransactionId and EndTwoEndIdentification are read from
 * the entry on each access and kept out of the contract.
 */
using Pix.Sdk.Domain;
using Pix.Sdk.Services.Interfaces;
using System.Globalization;
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Request
{
    [DataContract]
    public sealed class GiveBackPixRequest : PixRequestBase, IPixRequest
    {
        public GiveBackPixRequest(GiveBackPixEntry entry) : base(entry)
        {
            // Format "f" with the invariant culture gives two decimals and a dot, so 12.5 becomes
            // "12.50".
            Amount = entry.Amount.ToString("f", CultureInfo.InvariantCulture);
        }

        [DataMember(Name = "valor", IsRequired = true)]
        public string Amount
        {
            get;set;
        }

        [IgnoreDataMember]
        public string EndTwoEndIdentification => ((GiveBackPixEntry)_entry).EndTwoEndIdentification;

        [IgnoreDataMember]
        public string TransactionId => ((GiveBackPixEntry)_entry).TransactionId;
    }
}
