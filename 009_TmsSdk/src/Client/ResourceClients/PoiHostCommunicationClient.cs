using System;
using Communication.Sdk.HttpCommunication;
using Tms.Sdk.Common.OperationResult;
using Tms.Sdk.ServerDateTime;
using Tms.Sdk.Specification;

namespace Tms.Sdk.Client.ResourceClients
{
  /// <summary>
  /// Fetches server time over HTTP as JSON.
  /// </summary>
  internal sealed class PoiHostCommunicationClient : IPoiHostCommunicationClient
  {
    private IHttpClient httpClient { get; }

    /// <summary>
    /// Leaves httpClient null; GetDateTime then throws.
    /// </summary>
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

      // Values are inserted without URL encoding, so reserved characters in them change the query.
      var uri = $"DateTime?Model={request.Model}&SerialNumber={request.SerialNumber}&AffiliationCode={request.AffiliationCode}&Timezone={request.Timezone}";
      var json = httpClient.GetAsJson<OperationResult<DateTimeResponse>>(uri);

      // A failed parse or missing data gives DateTime.MinValue, not null, so the caller's local
      // time fallback does not apply.
      DateTime.TryParse(json.Data?.DateTime, out var dateTime);
      return dateTime;
    }
  }
}
