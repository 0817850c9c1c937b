/*
 * Maps the reply to a charge creation: txid, location, QR code image and content, revision,
 * calendar, amount, key, message and extra info. Status travels as a string in a private field and
 * is exposed as StatusType by a property converting both ways with the same four values as
 * CheckStatusPixResponse.
 */
using Pix.Sdk.Services.Interfaces;
using Pix.Sdk.Services.Structure;
using Pix.Sdk.Services.Types;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Response
{
    [DataContract]
    public sealed class PaymentPixResponse : IPixResponse
    {
        /// <summary>
        /// Serialized form of Status; read and written only through the Status property.
        /// </summary>
        [DataMember(Name = "status")]
        private string _enumStringStatus;

        /// <summary>
        /// Required in the contract; CreatePixReport bases success on it being non-blank.
        /// </summary>
        [DataMember(Name = "txid", IsRequired = true)]
        public string? TransactionId { get; set; }

        [DataMember(Name = "location")]
        public string? Location { get; set; }

        [DataMember(Name = "qr_code")]
        public string? QrCodeImage { get; set; }

        [DataMember(Name = "qr_code_copia_cola")]
        public string? QrCodeContent { get; set; }

        [DataMember(Name = "revisao")]
        public int Review { get; set; }

        /// <summary>
        /// Starts as a new CalendarStructure, so a response built in code always has a Calendar.
        /// </summary>
        [DataMember(Name = "calendario", IsRequired = true)]
        public CalendarStructure Calendar { get; set; } = new CalendarStructure();

        public StatusType Status
        {
            get
            {
                // Exact, case-sensitive match: "ATIVA" gives Active, which CreatePixReport maps to
                // code "0000"; null, empty or unlisted text gives Unknown.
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
                // Unknown and unlisted values fall to default and keep the previous string, so
                // setting Unknown after Active still reads back Active.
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
        public string? PixKey { get; set; }

        [DataMember(Name = "solicitacaoPagador")]
        public string? Message { get; set; }

        [DataMember(Name = "infoAdicionais")]
        public List<AdditionalInformationStructure> AdditionalInformation { get; set; }

        private Dictionary<string, StatusType> GetStatusType()
        {
            return new Dictionary<string, StatusType>()
            {
                { "ATIVA", StatusType.Active },
                { "CONCLUIDA", StatusType.Completed },
                { "REMOVIDO_PELO_USUARIO_RECEBEDOR", StatusType.RemovedByReceivingUser },
                { "REMOVIDO_PELO_PSP", StatusType.RemovedByPsp },
                { string.Empty, StatusType.Unknown },
                { null, StatusType.Unknown }
            };
        }
    }
}
