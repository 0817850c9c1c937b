/*
 * Maps a charge status reply: revision, calendar, txid, location, amount, key, payer message,
 * extra info and the list of pix entries. The status arrives as a string held in a private field
 * and is exposed as StatusType through a property that is not itself a data member.
 */
using Pix.Sdk.Services.Interfaces;
using Pix.Sdk.Services.Structure;
using Pix.Sdk.Services.Types;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Response
{
    [DataContract]
    public sealed class CheckStatusPixResponse : IPixResponse
    {
        /// <summary>
        /// The private field is the serialized member; Status converts it in both directions.
        /// </summary>
        [DataMember(Name = "status")]
        private string _enumStringStatus;

        [DataMember(Name = "revisao")]
        public int Review { get; set; }

        [DataMember(Name = "calendario")]
        public CalendarStructure Calendar { get; set; }

        [DataMember(Name = "txid")]
        public string? TransactionId { get; set; }

        [DataMember(Name = "loc")]
        public LocationStructure Location { get; set; }

        [DataMember(Name = "location")]
        public string? LocationId { get; set; }

        public StatusType Status
        {
            get
            {
                // Matching is exact and case-sensitive: "CONCLUIDA" gives Completed, while
                // "concluida", null or any unlisted text gives Unknown.
                switch (_enumStringStatus)
                {
                    case "ATIVA":
                        return StatusType.Active;
                    case "CONCLUIDA":
                        return StatusType.Completed;
                    case "REMOVIDO_PELO_USUARIO_RECEBEDOR":
                        return StatusType.RemovedByReceivingUser;
                    case "REMOVIDO_PELO_PSP":
                        return StatusType.RemovedByPsp;
                }
                return StatusType.Unknown;
            }
            set
            {
                // Setting Unknown or any unlisted value leaves the stored string unchanged, so
                // reading Status afterwards may not return what was set.
                switch (value)
                {
                    case StatusType.Active:
                        _enumStringStatus = "ATIVA";
                        break;
                    case StatusType.Completed:
                        _enumStringStatus = "CONCLUIDA";
                        break;
                    case StatusType.RemovedByReceivingUser:
                        _enumStringStatus = "REMOVIDO_PELO_USUARIO_RECEBEDOR";
                        break;
                    case StatusType.RemovedByPsp:
                        _enumStringStatus = "REMOVIDO_PELO_PSP";
                        break;
                    default:
                        break;
                }
            }
        }
        [DataMember(Name = "valor")]
        public AmountStructure Amount { get; set; }
        [DataMember(Name = "chave")]
        public string? Key { get; set; }
        [DataMember(Name = "solicitacaoPagador")]
        public string? PayerRequest { get; set; }
        [DataMember(Name = "infoAdicionais", IsRequired = false)]
        public AdditionalInfoStructure AdditionalInfo { get; set; }
        /// <summary>
        /// CheckStatusPixReport.Pixs exposes this list unchanged.
        /// </summary>
        [DataMember(Name = "pix")]
        public List<PixStructure> Pixs { get; set; }
    }
}
