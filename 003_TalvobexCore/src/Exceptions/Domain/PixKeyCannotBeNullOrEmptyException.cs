/*
 * Internal exception whose message is the formatted ET0002 text on null or empty keys.
 */
using Talvobex.Core.Exceptions;
using System;

namespace Talvobex.Core.Exceptions.Domain
{
    internal class PixKeyCannotBeNullOrEmptyException : Exception
    {
        public PixKeyCannotBeNullOrEmptyException()
            : base(MessagesExceptions.Domain.Payment.PIXKEY_NULL_OR_EMPTY)
        { }
    }

}
