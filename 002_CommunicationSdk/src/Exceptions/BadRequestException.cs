/*
 * Exception for a rejected request body. ConverterExtensions.VerifyStatusCode throws it for an
 * HTTP 400 response, and it has the standard three constructors.
 */
using System;

namespace Communication.Sdk.Exceptions
{
    public class BadRequestException : Exception
    {
        public BadRequestException()
        { }

        public BadRequestException(string message) : base(message)
        { }

        public BadRequestException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}
