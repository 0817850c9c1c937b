/*
 * Asks the host-communication service for the server time. The request's fields become escaped
 * query parameters, the JSON reply is read, and its DateTime text is parsed into a nullable value.
 */
using System;
using Communication.Sdk.HttpCommunication;
using Tms.Sdk.Common.OperationResult;
using Tms.Sdk.ServerDateTime;
using Tms.Sdk.Specification;

namespace Tms.Sdk.Client.ResourceClients
{
  internal sealed class PoiHostCommunicationClient : IPoiHostCommunicationClient
  {
    private IHttpClient httpClient { get; }

    internal PoiHostCommunicationClient()
    {
    }

    public PoiHostCommunicationClient(string phcUri) : this(new BasicHttpClient(new Uri(phcUri)))
    {
    }

    internal PoiHostCommunicationClient(IHttpClient httpClient)
    {
      this.httpClient = httpClient;
    }

    public DateTime? GetDateTime(DateTimeRequest request)
    {
      var specification = new DateTimeSpecification();
      specification.IsSatisfiedBy(request);

      // A null field is sent as an empty parameter. Escaping stops characters such as '&' or
      // spaces inside a value from splitting the query string.
      var uri = $"DateTime?Model={Uri.EscapeDataString(request.Model ?? "")}&SerialNumber={Uri.EscapeDataString(request.SerialNumber ?? "")}&AffiliationCode={Uri.EscapeDataString(request.AffiliationCode ?? "")}&Timezone={Uri.EscapeDataString(request.Timezone ?? "")}";
      var json = httpClient.GetAsJson<OperationResult<DateTimeResponse>>(uri);

      // A failed parse or missing data gives null.
      return DateTime.TryParse(json.Data?.DateTime, out var dateTime) ? dateTime : (DateTime?)null;
    }
  }
}
