/*
 * Results shared by the report interfaces: success flag, rejection reason and code, and raw
 * request and response XML.
 */
using Tms.Sdk.Common.Tags.TypeCodes;

namespace Tms.Sdk.interfaces
{
    public interface IReport
    {
        bool WasSuccessful { get; }

        string ResponseReason { get; }

        TmsRejectReasonCode ResponseCode { get; }

        string XmlRequest { get; }

        string XmlResponse { get; }
    }
}
