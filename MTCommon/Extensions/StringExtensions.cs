using System;
using System.Text;
using System.Xml;

namespace MTCommon.Extensions
{
    public static class StringExtensions
    {
        /// <summary>Parses the text as a member of enum <typeparamref name="T"/>.</summary>
        public static bool TryParse<T>(this string text, bool ignoreCase, out T value) where T : struct
        {
            return Enum.TryParse(text, ignoreCase, out value);
        }

        public static bool Contains(this string source, string value, StringComparison comparisonType)
        {
            return source.IndexOf(value, comparisonType) >= 0;
        }

        /// <summary>The text without the characters XML 1.0 cannot hold (control characters, lone surrogates, U+FFFE/U+FFFF).</summary>
        public static string RemoveInvalidXMLChars(this string text)
        {
            var sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (XmlConvert.IsXmlChar(text[i]))
                {
                    sb.Append(text[i]);
                }
                else if (i + 1 < text.Length && XmlConvert.IsXmlSurrogatePair(text[i + 1], text[i]))
                {
                    sb.Append(text[i]).Append(text[i + 1]);
                    i++;
                }
            }
            return sb.ToString();
        }

        /// <summary>White space, also the invisible separators char.IsWhiteSpace does not count (zero-width space, joiners, BOM).</summary>
        public static bool IsWhiteSpaceExtended(this char c)
        {
            return char.IsWhiteSpace(c) || c == '\u200B' || c == '\u200C' || c == '\u200D' || c == '\u2060' || c == '\uFEFF' || c == '\u180E';
        }
    }
}
