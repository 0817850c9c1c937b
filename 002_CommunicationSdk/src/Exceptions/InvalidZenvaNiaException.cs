/*
 * Sealed exception that holds a fixed message and a public ResponseCode field alongside the
 * wrapped inner exception.
 */
using System;

namespace Communication.Sdk.Exceptions
{
    public sealed class InvalidZenvaNiaException : Exception
    {
        public string ResponseCode = "A001";

        public InvalidZenvaNiaException(Exception inner)
            : base("Check if the contoso code is correct.", inner)
        { }
    }
}
