using PoiReport.Sdk.Domain.Components;
using System;

namespace PoiReport.Sdk.Domain.Events
{
    /// <summary>
    /// Definição do modelo de evento para envio no PAR para impressão de report
    /// </summary>
    public class DataEvent
    {
        /// <summary>
        /// identificador de transação para controle da transação
        /// </summary>
        public string Itk;

    }

    /// <summary>
    /// Classe de modelo que representa um erro percorrido em uma transação
    /// </summary>
    public class Error
    {
        /// <summary>
        /// timestamp of error
        /// </summary>
        public DateTime? Time { get; set; }

        /// <summary>
        /// código do erro
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// detalhamento do erro
        /// </summary>
        public string Detail { get; set; }
    }
}
