/*
 * Report shape that, unlike IReportBase, lets callers set Enconding and has no timing value.
 */
namespace Poi.Sdk.Common.Report
{
    public interface IReport
    {
        bool WasSuccessful { get; }

        string ResponseReason { get; }

        string ResponseCode { get; }

        string XmlRequest { get; }

        string XmlResponse { get; }

        string Enconding { get; set; }
    }
}
