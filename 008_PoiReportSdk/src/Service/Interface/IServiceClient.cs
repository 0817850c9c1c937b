using Communication.Sdk.HttpCommunication;

namespace PoiReport.Sdk.Service.Interface
{
    /// <summary>
    /// <para>Interface a classe de serviço da comunicação Http</para>
    /// </summary>
    public interface IServiceClient
    {
        /// <summary>
        /// <para>Cliente HTTP para envio de requets</para>
        /// </summary>
        IHttpClient HttpClient { get; set; }
    }
}
