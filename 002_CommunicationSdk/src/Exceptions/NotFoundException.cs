/*
 * Exception for a missing resource. VerifyStatusCode throws it for an HTTP 404 response, and it
 * has the standard three constructors.
 */
using System;

namespace Communication.Sdk.Exceptions
{
    public class NotFoundException: Exception
    {
        public NotFoundException()
        { }

        public NotFoundException(string message) : base(message)
        { }

        public NotFoundException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}
