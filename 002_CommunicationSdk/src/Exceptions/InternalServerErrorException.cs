/*
 * Exception for server-side failures. VerifyStatusCode throws it for HTTP 500, 502 and 503 alike,
 * and it has the standard three constructors.
 */
using System;

namespace Communication.Sdk.Exceptions
{
    public class InternalServerErrorException : Exception
    {
        public InternalServerErrorException()
        { }

        public InternalServerErrorException(string message) : base(message)
        { }

        public InternalServerErrorException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}
