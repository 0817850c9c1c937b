using Communication.Sdk.HttpCommunication;
using Communication.Sdk.Serialization;
using PoiReport.Sdk.Report.Interface;
using PoiReport.Sdk.Report.Request;
using PoiReport.Sdk.Report.Entry;
using PoiReport.Sdk.Report.Response;
using PoiReport.Sdk.Service.Interface;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

namespace PoiReport.Sdk.Service.Client
{
    public class PoiReportService : IPoiReportService
    {

        #region Private Variables

        private readonly IHttpClient _httpClientPoiReport;

        public string _zenvaNia { get; set; }
        public string _pinpadModel { get; set; }
        public string _pinpadSerial { get; set; }
        public string _organization { get; set; }
        public string _kernel { get; set; }
        #endregion

        public IHttpClient _poiReportClient { get; set; }

        /// <summary>
        /// Both client fields get the same instance; Post only uses _poiReportClient, and the
        /// identity properties stay null with this constructor.
        /// </summary>
        public PoiReportService(IHttpClient poiUri)
        {
            _httpClientPoiReport = poiUri;
            _poiReportClient = poiUri;
        }

        /// <summary>
        /// Construtor do serviço de relatório geral do POI
        /// </summary>
        /// <param name="poiUri">Endereço URL do serviço de relatório geral do POI</param>
        /// <param name="zenvaNia"></param>
        /// <param name="pinpadModel"></param>
        /// <param name="pinpadSerial"></param>
        /// <param name="organization"></param>
        /// <param name="kernel"></param>
        public PoiReportService(string poiUri, string zenvaNia, string pinpadModel, string pinpadSerial, string organization, string kernel)
        {
            _zenvaNia = zenvaNia;
            _pinpadModel = pinpadModel;
            _pinpadSerial = pinpadSerial;
            _organization = organization;
            _kernel = kernel;
            // new Uri throws on a null or malformed address, so construction fails before any
            // request is sent.
            _poiReportClient = new BasicHttpClient(new Uri(poiUri));
        }

        /// <summary>
        /// Envio de informações de transação para constuir o relatório geral do POI
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        public ITransactionPoiReport SendTransaction(TransactionPoiReportEntry entry)
        {
            /* Id para rastreabilidade é criado no momendo de construir o pacote */
            TransactionPoiReportRequest request = (TransactionPoiReportRequest) entry.GetRequest();                     

            /* Envio de todas as informações de POI coletadas na transação */            
            return SendTransactionImpl(request);
        }


        private TransactionReportResponse SendTransactionImpl(TransactionPoiReportRequest request)
        {
            // The resource is relative to the client's base address, so the base URI must end
            // where this path can be appended.
            return Post<TransactionReportResponse, TransactionPoiReportRequest>(request, "v3.1/transactions", null);
        }


        /// <summary>
        /// Envia dados de POI para o serviço de relatório geral do POI
        /// </summary>
        /// <typeparam name="TResponse">Tipo da resposta da requisição</typeparam>
        /// <typeparam name="TRequest">Tipo da Request</typeparam>
        /// <param name="request">Objeto do tipo TRequest</param>
        /// <param name="resource">Recurso output do serviço</param>
        /// <param name="headers">Cabeçalho da requisição</param>
        /// <returns>Retorna um objeto do tipo TResponse</returns>
        private TResponse Post<TResponse,TRequest>(TRequest request, string resource, IDictionary<string, string> headers)
         where TResponse : IPoiReportResponse where TRequest : IPoiReportRequest
        {

            // No extra headers are passed from SendTransactionImpl; the response type decides how
            // the returned JSON is mapped.
            var response = _poiReportClient.PostAsJson<TResponse, TRequest>(request, resource, null, headers, null);
            
            return response;

        }

        #region MÉTODOS PRIVADOS

        /// <summary>
        /// Rewinding to zero is needed because the serializer leaves the stream at its end, and
        /// StreamContent reads from the current position.
        /// </summary>
        private StreamContent CreateHttpContentAsJson<T>(T request)
        {
            IBasicSerializer serializer = new JsonBasicSerializer();
            var stream = serializer.Serialize(request);
            stream.Position = 0L;
            return new StreamContent(stream);
        }

        #endregion
    }
}
