/*
 * An HttpRequestException that also carries an HTTP status code. BasicHttpClient wraps failures
 * inside its requests in it, with the response's status, or with OK when no response arrived, as
 * on a timeout.
 */
using System;
using System.Net;
using System.Net.Http;

namespace Communication.Sdk.Exceptions
{
    public class HttpStatusCodeException : HttpRequestException
    {
        public HttpStatusCode? StatusCode { get; }

        public HttpStatusCodeException(HttpStatusCode statusCode)
        {
            this.StatusCode = statusCode;
        }

        public HttpStatusCodeException(HttpStatusCode statusCode, string message) : base(message)
        {
            this.StatusCode = statusCode;
        }

        public HttpStatusCodeException(HttpStatusCode statusCode, string message, Exception inner) : base(message, inner)
        {
            this.StatusCode = statusCode;
        }
    }
}
