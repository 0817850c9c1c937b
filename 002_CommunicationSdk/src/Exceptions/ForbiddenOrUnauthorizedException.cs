/*
 * Exception for refused credentials or permissions. VerifyStatusCode throws it for both HTTP 401
 * and HTTP 403, so its type alone does not tell the two apart.
 */
using System;

namespace Communication.Sdk.Exceptions
{
    public class ForbiddenOrUnauthorizedException : Exception
    {
        public ForbiddenOrUnauthorizedException()
        { }

        public ForbiddenOrUnauthorizedException(string message) : base(message)
        { }

        public ForbiddenOrUnauthorizedException(string message, Exception innerException) : base(message, innerException)
        {}
    }
}
