/*
 * Internal exception with message "[ET0003] : …", built through MessageErrors' implicit conversion
 * to string.
 */
using Talvobex.Core.Exceptions;
using System;

namespace Talvobex.Core.Exceptions.Domain
{

    internal class PixKeyCannotBeLessThanElevenChacarters : Exception
    {
        public PixKeyCannotBeLessThanElevenChacarters()
            : base(MessagesExceptions.Domain.Payment.PIXKEY_ELEVEN_CHARACTERS)
        { }
    }
}
