/*
 * Declares sending a report built from a PingRequest, with nothing returned.
 */
namespace Tms.Sdk.Client.ResourceClients
{
    using Tms.Sdk.Ping;

    public interface IPoiReportClient
    {
        void SendReport(PingRequest pingInformation);
    }
}
