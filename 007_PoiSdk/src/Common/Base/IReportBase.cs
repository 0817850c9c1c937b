/*
 * Common report surface: outcome, raw XML exchanged, response code and reason, encoding, timing.
 */
namespace Poi.Sdk.Common.Base
{
    public interface IReportBase
    {
        bool WasSuccessful { get; }

        string XmlRequest { get; }

        string XmlResponse { get; }

        string ResponseReason { get; }

        string ResponseCode { get; }

        string Enconding { get; }

        long NetworkConnOnItfTime { get; }
    }
}
