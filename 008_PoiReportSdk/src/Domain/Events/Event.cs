using PoiReport.Sdk.Domain.Components;
using System;

namespace PoiReport.Sdk.Domain.Events
{
    /// <summary>
    /// Definição do modelo de evento para envio no PAR para impressão de report
    /// </summary>
    public class Event
    {
        /// <summary>
        /// tipo de evento
        /// </summary>
        public EventType Type { get; set; }

        /// <summary>
        /// timestamp de inicio da transação ou de um evento específico (epoch)
        /// </summary>
        public DateTime? BeginTime { get; set; } = new DateTime();

        /// <summary>
        /// timestamp de finalização da transação ou de um evento específico (epoch)
        /// </summary>
        public DateTime? EndTime { get; set; } = new DateTime();

        /// <summary>
        /// código de status resultado da transação
        /// </summary>
        public string StatusCode { get; set; }

        /// <summary>
        /// dados do evento
        /// </summary>
        public DataEvent Data { get; set; }
    }
}
