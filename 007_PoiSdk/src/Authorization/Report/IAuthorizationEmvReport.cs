/*
 * Groups the response values handed back to the card reader after an authorisation.
 */
using Poi.Sdk.Authorization.TypeCode;

namespace Poi.Sdk.Authorization.Report
{
    internal interface IAuthorizationEmvReport
    {
        string EmvDataToInject { get; }
        string AuthorizationReponseCode { get; }
        ResponseCode AuthorizationStatus { get; }
    }
}
