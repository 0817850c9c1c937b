/*
 * Exception that only passes an optional message and inner exception to the base Exception.
 */
using System;

namespace Poi.Sdk.Exceptions
{
    public sealed class InvalidConnectionException : Exception
    {
        
        public InvalidConnectionException(string message = null, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
