/*
 * Converts between strings and bytes for the two supported encodings and strips accents from text.
 */
using System;
using System.Globalization;
using System.Text;
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.TypeCode;

namespace Talvobex.Platform.Desktop
{
    public class DesktopTextEncodingController : ITextEncodingController
    {
        /// <summary>
        /// Any enum value other than Ascii or Utf8 throws. The ASCII encoding turns non-ASCII
        /// characters into '?'.
        /// </summary>
        public byte[] GetBytes(TextEncodingType encoding, string Message)
        {
            switch(encoding)
            {
                case TextEncodingType.Ascii:
                    return Encoding.ASCII.GetBytes(Message);

                case TextEncodingType.Utf8:
                    return Encoding.UTF8.GetBytes(Message);

                default:
                    throw new Exception("Unknown TextEncoding: " + encoding.ToString());
            }
        }

        public string GetString(TextEncodingType encocing, byte[] Message)
        {
            switch (encocing)
            {
                case TextEncodingType.Ascii:
                    return Encoding.ASCII.GetString(Message);

                case TextEncodingType.Utf8:
                    return Encoding.UTF8.GetString(Message);

                default:
                    throw new Exception("Unknown TextEncoding: " + encocing.ToString());
            }
        }

        /// <summary>
        /// Decomposes the text to FormD so each accent becomes a separate combining character,
        /// drops those NonSpacingMark characters, then recomposes to FormC. For example, "São
        /// Paulo" becomes "Sao Paulo". Characters with no decomposition, such as ß, pass through
        /// unchanged.
        /// </summary>
        public string RemoveDiacritics(string text)
        {
            String normalizedString = text
                .Normalize(NormalizationForm.FormD); // Converte Ç para C e depois ́ para uma string em separado

            StringBuilder stringBuilder = new StringBuilder();

            foreach (var c in normalizedString)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    stringBuilder.Append(c);
                }
            }

            return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
