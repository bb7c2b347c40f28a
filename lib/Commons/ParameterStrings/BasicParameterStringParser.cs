using System;
using System.Collections.Generic;

namespace com.aldalin.neofiscal.Commons.ParameterStrings
{
    /// <summary>
    /// Parses "key=value;key=value" text into a dictionary.
    /// </summary>
    public class BasicParameterStringParser
    {
        private readonly bool caseSensitiveKeys;
        private readonly char pairSeparator;
        private readonly char keyValueSeparator;

        /// <param name="caseSensitiveKeys">false: keys of the result are compared ignoring case.</param>
        public BasicParameterStringParser(bool caseSensitiveKeys, char pairSeparator, char keyValueSeparator)
        {
            this.caseSensitiveKeys = caseSensitiveKeys;
            this.pairSeparator = pairSeparator;
            this.keyValueSeparator = keyValueSeparator;
        }

        /// <summary>
        /// Null or empty text gives an empty dictionary. Keys and values are trimmed, empty pairs
        /// (e.g. after a trailing separator) are skipped, the value is everything after the first
        /// key-value separator (a pair without one gets an empty value), and a repeated key keeps
        /// the last value.
        /// </summary>
        public IDictionary<string, string> Parse(string source)
        {
            var result = new Dictionary<string, string>(
                this.caseSensitiveKeys ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);

            if (string.IsNullOrEmpty(source))
                return result;

            foreach (var pair in source.Split(this.pairSeparator))
            {
                if (pair.Trim().Length == 0)
                    continue;

                var index = pair.IndexOf(this.keyValueSeparator);
                if (index < 0)
                    result[pair.Trim()] = string.Empty;
                else
                    result[pair.Substring(0, index).Trim()] = pair.Substring(index + 1).Trim();
            }

            return result;
        }
    }
}
