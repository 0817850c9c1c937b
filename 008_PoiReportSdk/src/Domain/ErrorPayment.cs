using System;
using PoiReport.Sdk.Domain.Bases;
using PoiReport.Sdk.Domain.Events;
using PoiReport.Sdk.Domain.Interface;

namespace PoiReport.Sdk.Domain
{
    /// <summary>
    /// Classe responsável pelo erros ocorridos em uma transação de pagamento no POI
    /// </summary>
    public class ErrorPayment : BaseError<ErrorPayment>, IError, IBaseModel
    {
        /// <summary>
        /// Construtor de Erro no Pagamento
        /// </summary>
        public ErrorPayment()
        {
        }

        /// <summary>
        /// Campo Event
        /// </summary>
        public Event Event { get; set; }

        /// <summary>
        /// Nullable, so an error may have no time; the copy into ErrorStructure depends on the
        /// epoch helper's null handling.
        /// </summary>
        public DateTime? Time { get; set; }

        public string Code { get; set; }

        public string Detail { get; set; }

        /// <summary>
        /// Id is not copied into any request.
        /// </summary>
        public int Id { get; set; }
    }
}
