using PoiReport.Sdk.Domain.Bases;

namespace PoiReport.Sdk.Domain
{
    /// <summary>
    /// Classe de modelo representando um envio de informações de report de estorno para o servidor de análise de transações
    /// </summary>
    public class ReversalPoiReportEntry : BaseType
    {
        /// <summary>
        /// código da motivação do estorno
        /// </summary>
        public string Reason { get; set; }
    }
}
