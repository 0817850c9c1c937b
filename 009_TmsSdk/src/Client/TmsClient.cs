/*
 * Front for the TMS operations: each public method runs a specification over its input, then
 * delegates to a resource client. Activation first fetches a server date-time from the
 * host-communication client and passes it with the entry to the legacy client. Downloads and
 * management plans go straight to the legacy client, and pings go to the report client. A
 * constructor sets the three clients, and they are read-only afterwards.
 */
using System;
using Communication.Sdk.Exceptions;
using Tms.Sdk.Activation.Entry;
using Tms.Sdk.Client.ResourceClients;
using Tms.Sdk.Download.Report;
using Tms.Sdk.interfaces;
using Tms.Sdk.ManagementPlan.Report;
using Tms.Sdk.Ping;
using Tms.Sdk.ServerDateTime;
using Tms.Sdk.Specification;

namespace Tms.Sdk.Client
{
  internal sealed class TmsClient : ITmsClient
  {
    readonly ITmsLegacyClient tmsLegacyClient;
    readonly IPoiHostCommunicationClient poiHostCommunicationClient;
    readonly IPoiReportClient poiReportClient;

    public string SerializedResponse { get; set; }

    internal TmsClient()
    {
    }

    /// <summary>
    /// Builds each resource client over its own base URI: tmsUri for the legacy client, phcUri for
    /// date-time lookups and prtUri for ping reports.
    /// </summary>
    public TmsClient(string tmsUri, string phcUri, string prtUri)
    {
      tmsLegacyClient = new TmsLegacyClient(tmsUri);
      poiHostCommunicationClient = new PoiHostCommunicationClient(phcUri);
      poiReportClient = new PoiReportClient(prtUri);
    }

    internal TmsClient(ITmsLegacyClient tmsLegacyClient, IPoiHostCommunicationClient poiHostCommunicationClient, IPoiReportClient poiReportClient)
    {
      this.tmsLegacyClient = tmsLegacyClient;
      this.poiHostCommunicationClient = poiHostCommunicationClient;
      this.poiReportClient = poiReportClient;
    }

    /// <summary>
    /// Argument exceptions from validation pass through unchanged; any other failure, including one
    /// from the server call, is wrapped in InvalidZenvaNiaException.
    /// </summary>
    public IActivationReport Activate(ActivationEntry entry)
    {
      try
      {
        var specification = new ActivationSpecification();
        specification.IsSatisfiedBy(entry);

        return ActivateImpl(entry);
      }
      catch (ArgumentNullException)
      {
        // A bare throw rethrows with the original stack trace, so validation errors stay distinct
        // from the wrapped failures below.
        throw;
      }
      catch (ArgumentException)
      {
        throw;
      }
      catch (Exception e)
      {
        throw new InvalidZenvaNiaException(e);
      }
    }

    /// <summary>
    /// Unlike the entry overload, every exception here is wrapped in InvalidZenvaNiaException,
    /// argument exceptions included.
    /// </summary>
    public IActivationReport Activate(string zenvaNia)
    {
      try
      {
        var spec = new ActivationSpecificationOnlyZenvaNia();
        spec.IsSatisfiedBy(zenvaNia);

        return ActivateImpl(zenvaNia);
      }
      catch (Exception e)
      {
        throw new InvalidZenvaNiaException(e);
      }
    }

    public IEmvTableDownloadReport DownloadEmvTables(string sak)
    {
      var specification = new DownloadSpecification();
      specification.IsSatisfiedBy(sak);

      return DownloadTablesImpl(sak);
    }

    public ICardBrandDownloadReport DownloadCardBrands(string sak)
    {
      var specification = new DownloadSpecification();
      specification.IsSatisfiedBy(sak);

      return DownloadCardBrandsImpl(sak);
    }

    public IManagementPlanReport ManageTables(string sak)
    {
      var specification = new ManagementPlanSpecification();
      specification.IsSatisfiedBy(sak);

      return ManagementPlanImpl(sak);
    }

    public void Ping(PingRequest pingInformation)
    {
      var specification = new PingSpecification();
      specification.IsSatisfiedBy(pingInformation);

      PingImpl(pingInformation);
    }

    private IActivationReport ActivateImpl(ActivationEntry entry)
    {
      // With entry?.ZenvaNia, a null entry reaches the date-time lookup as a null value instead of
      // throwing at this line.
      var serverDateTime = GetServerDateTime(entry?.ZenvaNia);

      return tmsLegacyClient.Activate(entry, serverDateTime);
    }

    private IActivationReport ActivateImpl(string zenvaNia)
    {
      var serverDateTime = GetServerDateTime(zenvaNia);

      return tmsLegacyClient.Activate(zenvaNia, serverDateTime);
    }

    private IEmvTableDownloadReport DownloadTablesImpl(string sak)
    {
      return tmsLegacyClient.DownloadTables(sak);
    }

    private ICardBrandDownloadReport DownloadCardBrandsImpl(string sak)
    {
      return tmsLegacyClient.DownloadCardBrands(sak);
    }

    private IManagementPlanReport ManagementPlanImpl(string sak)
    {
      return tmsLegacyClient.ManagementPlan(sak);
    }

    private void PingImpl(PingRequest pingInformation)
    {
      poiReportClient.SendReport(pingInformation);
    }

    /// <summary>
    /// Both paths yield a value: a null reply, or any exception from building the request or
    /// calling the service, falls back to local DateTime.Now, so activation goes on when the host
    /// service is unreachable.
    /// </summary>
    private DateTime? GetServerDateTime(string zenvaNia)
    {
      DateTime? serverDateTime;

      try
      {
        var dateTimeRequest = new DateTimeRequest(zenvaNia);
        serverDateTime = poiHostCommunicationClient.GetDateTime(dateTimeRequest) ?? DateTime.Now;
      }
      catch (Exception)
      {
        serverDateTime = DateTime.Now;
      }

      return serverDateTime;
    }
  }
}
