/*
 * Converts between strings and bytes in the encoding named by TextEncodingType, and strips
 * diacritic marks from text.
 */
using System;
using System.Text;

namespace Talvobex.CrossPlatform
{
    public interface ITextEncodingController
    {
        byte[] GetBytes(Talvobex.CrossPlatform.TypeCode.TextEncodingType Encoding, string Message);

        string GetString(Talvobex.CrossPlatform.TypeCode.TextEncodingType Encoding, byte[] Message);

        string RemoveDiacritics(string text);
    }
}
