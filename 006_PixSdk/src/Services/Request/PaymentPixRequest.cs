/*
 * Builds the body of a charge request from a CreatePixEntry under the contract names valor, chave,
 * calendario, solicitacaoPagador and infoAdicionais, taking all values from the entry at
 * construction.
 */
using Pix.Sdk.Domain;
using Pix.Sdk.Services.Interfaces;
using Pix.Sdk.Services.Structure;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Request
{
    [DataContract]
    public sealed class PaymentPixRequest : PixRequestBase, IPixRequest
    {
        [DataMember(Name = "solicitacaoPagador")]
        public string Message { get; set; } = string.Empty;
        [DataMember(Name = "valor", IsRequired = true)]
        public AmountStructure Amount { get; set; }
        [DataMember(Name = "chave", IsRequired = true)]
        public string PixKey { get; set; }
        /// <summary>
        /// The constructor does not set Calendar, so this new instance is what the request carries.
        /// </summary>
        [DataMember(Name = "calendario", IsRequired = true)]
        public CalendarStructure Calendar { get; set; } = new CalendarStructure();
        /// <summary>
        /// The entries added through CreatePixEntry.AddInformation.
        /// </summary>
        [DataMember(Name = "infoAdicionais")]
        public List<AdditionalInformationStructure> AdditionalInformation { get; set; } = new List<AdditionalInformationStructure>();

        public PaymentPixRequest(CreatePixEntry entry) : base(entry)
        {
            // Origin holds the amount as invariant text with two decimals: 10m becomes "10.00" and
            // 3.456m becomes "3.46".
            Amount = new AmountStructure()
            {
                Origin = entry.Amount.ToString("F", CultureInfo.InvariantCulture)
            };
            PixKey = entry.PixKey;
            Message = entry.Message;
            // Each dictionary pair becomes one structure with Name and Value; an entry with no
            // added information yields an empty list.
            AdditionalInformation = entry._additionalInformation.Select(i => new AdditionalInformationStructure { Name = i.Key, Value = i.Value }).ToList();
        }
    }
}
