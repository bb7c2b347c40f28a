using System;
using System.Collections.Generic;
using System.Text;

namespace com.aldalin.neofiscal.Commons.Helpers.CommonObjects
{
    public static class StringExtensions
    {
        /// <summary>
        /// Same as string.Format(format, args).
        /// </summary>
        public static string FillWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// Cuts the text so that, with the ellipsis appended, it is at most maxLength characters
        /// long. A text that already fits (or null) is returned unchanged.
        /// Example: a 40-character text with (27, "...") gives 24 characters plus "...".
        /// </summary>
        public static string Truncate(this string source, int maxLength, string ellipsis)
        {
            if (source == null || source.Length <= maxLength)
                return source;

            // No room for the ellipsis: plain cut.
            if (maxLength <= ellipsis.Length)
                return source.Substring(0, maxLength);

            return source.Substring(0, maxLength - ellipsis.Length) + ellipsis;
        }

        /// <summary>
        /// Splits the text into rows of at most maxCharsPerRow characters, breaking only after one
        /// of breakChars, and joins the rows with lineBreak. A whitespace break character at the
        /// end of a row is dropped; any other (e.g. '-') stays at the end of the row. A part with
        /// no break character in it that is longer than the limit stays whole on its own row.
        /// Null or empty text is returned unchanged.
        /// </summary>
        public static string WrapSmartTo(this string source, int maxCharsPerRow, string lineBreak, char[] breakChars)
        {
            if (string.IsNullOrEmpty(source))
                return source;

            var rows = new List<string>();
            var row = new StringBuilder();
            var start = 0;

            while (start < source.Length)
            {
                // The next part runs up to and including the next break character.
                var end = source.IndexOfAny(breakChars, start);
                var part = end < 0 ? source.Substring(start) : source.Substring(start, end - start + 1);
                start += part.Length;

                if (row.Length > 0 && VisibleLength(row.ToString() + part) > maxCharsPerRow)
                {
                    rows.Add(TrimBreak(row.ToString()));
                    row.Clear();
                }

                row.Append(part);
            }

            rows.Add(TrimBreak(row.ToString()));

            return string.Join(lineBreak, rows);
        }

        // Length of a row as it is shown: a trailing whitespace break is dropped at the break.
        private static int VisibleLength(string row)
        {
            return TrimBreak(row).Length;
        }

        private static string TrimBreak(string row)
        {
            return row.Length > 0 && char.IsWhiteSpace(row[row.Length - 1]) ? row.Substring(0, row.Length - 1) : row;
        }
    }
}
