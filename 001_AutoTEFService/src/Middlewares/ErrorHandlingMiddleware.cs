/*
 * Turns any exception escaping the later pipeline stages into a JSON FailResponse that carries a
 * response code and a message. Invoke awaits the next delegate. On failure it hands the exception
 * to HandleExceptionAsync, which picks a code, message and HTTP status by exception type and
 * writes the serialized body. Unmatched exceptions fall through with status 400 and code G999.
 * Only the client-Pix registration and timeout cases change the status.
 */
using Pinpad.Sdk.Model.Exceptions;
using System.Text.Json;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;
using AutoTEF.Service.Models;
using Communication.Sdk.Exceptions;
using AutoTEF.Service.Common.Exceptions;
using Pinpad.Sdk.Model;

namespace AutoTEF.Service.Middlewares
{
    public class ErrorHandlingMiddleware
    {
        /// <summary>
        /// Next stage of the pipeline; everything downstream runs inside the try block of Invoke.
        /// </summary>
        private readonly RequestDelegate next;

        public ErrorHandlingMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task Invoke(HttpContext context)
        {
            try
            {
                await next(context);
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(context, ex);
            }
        }

        private static Task HandleExceptionAsync(HttpContext context, Exception exception)
        {
            // Defaults used when no case below matches: an InvalidOperationException, for example,
            // leaves status 400 and code G999.
            int statusCode = 400;

            string responseCode = "G999";
            string message = "Undefined error, please send the logs for those responsible to verify the problem";

            // Cases are tested from top to bottom and the first type match wins, so moving a
            // base-type case above a derived one changes which code is returned.
            switch (exception)
            {

                case PinpadNotFoundException notFoundException:
                    responseCode = notFoundException.ResponseCode;
                    message = $"Check that the pinpad is well connected and that the indicated port is correct. If the problem persists, contact us. Port: {notFoundException.PinpadPortName}";
                    break;

                case InvalidZenvaNiaException zenvaNiaException:
                    responseCode = zenvaNiaException.ResponseCode;
                    message = "Check if the environments are correct for the used zenvania. If the problem persists, contact us.";
                    break;

                // Also matches derived types such as ArgumentNullException, which therefore report
                // G001 with the exception text appended.
                case ArgumentException argumentException:
                    responseCode = "G001";
                    message = $"Check that the fields used are in accordance with the documentation: {argumentException.Message}";
                    break;

                case CardHasChipException cardException:
                    responseCode = cardException.ResponseCode;
                    message = cardException.Message;
                    break;

                case ExpiredCardException expired:
                    responseCode = expired.ResponseCode;
                    message = $"{expired.Message} - Expired Card Date {expired.ExpiredDate}";
                    break;

                case WasNotRegisterClientPixException clientPixException:
                    message = clientPixException.Message;
                    responseCode = "G401";
                    statusCode = 401;
                    break;

                 case ActivationRouteWasNotUsedExceptions activationRouteNotUsedEx:
                    responseCode = activationRouteNotUsedEx.ResponseCode;
                    message = activationRouteNotUsedEx.Message;
                    break;

                // Only this case returns 408, which tells the caller that the card read timed out
                // rather than being rejected.
                case System.TimeoutException:
                    responseCode = "G003";
                    message = "Time out error: card reading time has expired.";
                    statusCode = 408;
                    break;
            }

            // The third FailResponse argument is always null here, so error responses carry only
            // the code and the message.
            var errorResponse = JsonSerializer.Serialize(new FailResponse(responseCode, message, null));

            // Content type and status are set before writing, because headers go out ahead of the
            // first body bytes.
            context.Response.ContentType = "application/json";
            context.Response.StatusCode = statusCode;
            return context.Response.WriteAsync(errorResponse);
        }
    }
}
