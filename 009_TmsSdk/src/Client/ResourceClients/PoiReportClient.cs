/*
 * Posts ping information as JSON to the relative path v2/Report/MicroPOS, resolved against the
 * base URI given to the constructor.
 */
using System;
using Communication.Sdk.HttpCommunication;
using Tms.Sdk.Ping;

namespace Tms.Sdk.Client.ResourceClients
{
  internal sealed class PoiReportClient : IPoiReportClient
  {
    private IHttpClient httpClient { get; }

    internal PoiReportClient()
    {
    }

    public PoiReportClient(string poiReportUri) : this(new BasicHttpClient(new Uri(poiReportUri)))
    {
    }

    internal PoiReportClient(IHttpClient httpClient)
    {
      this.httpClient = httpClient;
    }

    public void SendReport(PingRequest pingInformation)
    {
      httpClient.PostAsJson(pingInformation, "v2/Report/MicroPOS");
    }
  }
}
