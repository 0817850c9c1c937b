using PoiReport.Sdk.Report.Entry;
using PoiReport.Sdk.Report.Interface;

namespace PoiReport.Sdk.Service.Interface
{
    /// <summary>
    /// <para>Interface base da classe de serviço para report de modelo POI</para>
    /// </summary>
    public interface IPoiReportService
    {
        /// <summary>
        /// <para>Código do cliente</para>
        /// </summary>
        string _zenvaNia { get; set; }

        /// <summary>
        /// <para>Modelo do pinpad</para>
        /// </summary>
        string _pinpadModel { get; set; }

        /// <summary>
        /// <para>Serial do pinpad</para>
        /// </summary>
        string _pinpadSerial { get; set; }

        /// <summary>
        /// <para>Codigo da organização responsável pelo pinpad</para>
        /// </summary>
        string _organization { get; set; }

        /// <summary>
        /// <para>Versão do Kernel</para>
        /// </summary>
        string _kernel { get; set; }

        /// <summary>
        /// <para>Método de envio de transação modelo POI</para>
        /// </summary>
        /// <param name="entry">dados da transação para criação do report POI</param>
        /// <returns>resposta do envio do report</returns>
        ITransactionPoiReport SendTransaction(TransactionPoiReportEntry entry);

    }
}
