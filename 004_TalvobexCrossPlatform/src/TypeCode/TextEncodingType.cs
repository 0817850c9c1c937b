/*
 * Encodings accepted by ITextEncodingController; Undefined is the zero value ahead of Ascii and
 * Utf8.
 */
using System;
using System.Text;

namespace Talvobex.CrossPlatform.TypeCode
{
    public enum TextEncodingType
    {
        Undefined,
        Ascii,
        Utf8
    }
}
