/*
 * Sealed exception that SerializeToJson and SerializeToXml throw when serializing fails, keeping
 * the serializer's own error as the inner exception.
 */
using System;

namespace Communication.Sdk.Exceptions
{
    public sealed class InvalidSerializationException : Exception
    {
        public InvalidSerializationException()
        { }

        public InvalidSerializationException(string message) : base(message) { }

        public InvalidSerializationException(string message, Exception inner) : base (message, inner) { }
    }
}
