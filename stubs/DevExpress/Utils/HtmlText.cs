// Stand-in for the commercial DevExpress UI component library: the small part of its HTML text
// formatting the forms use. "<br>" breaks the line, "<b>...</b>" is bold, other tags are dropped.

using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace DevExpress.Utils
{
    internal sealed class TextRun
    {
        public TextRun(string text, bool bold)
        {
            Text = text;
            Bold = bold;
        }

        public string Text { get; }

        public bool Bold { get; }
    }

    internal static class HtmlText
    {
        private static readonly Regex Tag = new Regex(@"<\s*(/?)\s*(\w+)[^>]*>");

        /// <summary>
        /// Splits the text into lines of runs. Line breaks in the text always break the line;
        /// tags are read only when html is true, otherwise they stay as text.
        /// </summary>
        public static List<List<TextRun>> Parse(string text, bool html)
        {
            var lines = new List<List<TextRun>> { new List<TextRun>() };
            text = (text ?? string.Empty).Replace("\r\n", "\n");
            int position = 0;
            int bold = 0;
            if (html)
            {
                foreach (Match match in Tag.Matches(text))
                {
                    AddText(lines, text.Substring(position, match.Index - position), bold > 0);
                    position = match.Index + match.Length;
                    string name = match.Groups[2].Value.ToLowerInvariant();
                    bool closing = match.Groups[1].Value.Length > 0;
                    if (name == "br")
                    {
                        lines.Add(new List<TextRun>());
                    }
                    else if (name == "b")
                    {
                        bold = closing ? System.Math.Max(0, bold - 1) : bold + 1;
                    }
                }
            }
            AddText(lines, text.Substring(position), bold > 0);
            return lines;
        }

        /// <summary>The text without tags, "<br>" as a line break.</summary>
        public static string ToPlain(string text)
        {
            if (text == null)
            {
                return null;
            }
            var result = new StringBuilder();
            foreach (var line in Parse(text, true))
            {
                if (result.Length > 0)
                {
                    result.Append('\n');
                }
                foreach (var run in line)
                {
                    result.Append(run.Text);
                }
            }
            return result.ToString();
        }

        private static void AddText(List<List<TextRun>> lines, string text, bool bold)
        {
            string[] parts = text.Split('\n');
            for (int i = 0; i < parts.Length; i++)
            {
                if (i > 0)
                {
                    lines.Add(new List<TextRun>());
                }
                if (parts[i].Length > 0)
                {
                    lines[lines.Count - 1].Add(new TextRun(parts[i], bold));
                }
            }
        }
    }
}
