using PoiReport.Sdk.Report.Response.Structure;

namespace PoiReport.Sdk.Report.Interface
{
    /// <summary>
    /// Interface de resposta da transação de report para modelo de POI
    /// </summary>
    public interface ITransactionPoiReport
    {
        /// <summary>
        /// <para>Dados de resposta para sucesso de envio de report</para>
        /// </summary>
        MessageListStructure MessageList { get; set; }

        /// <summary>
        /// status de sucesso da transação
        /// </summary>
        bool Success { get; }
    }
}
