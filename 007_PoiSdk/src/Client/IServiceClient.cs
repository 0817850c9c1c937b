/*
 * Exposes a settable IHttpClient that client implementations send requests through.
 */
using Communication.Sdk.HttpCommunication;

namespace Poi.Sdk.Client
{
    public interface IServiceClient
    {
        IHttpClient HttpClient { get; set; }
    }
}
