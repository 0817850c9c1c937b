/*
 * Exception for an expired request. VerifyStatusCode throws it for both HTTP 408 and HTTP 504, and
 * it has the standard three constructors.
 */
using System;

namespace Communication.Sdk.Exceptions
{
    public class RequestTimeoutException:Exception
    {
        public RequestTimeoutException()
        { }

        public RequestTimeoutException(string message) : base(message)
        { }

        public RequestTimeoutException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}
