using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace com.aldalin.neofiscaldriver.ApplicationCommons.Helpers
{
    public static class EnumerableStringExtensions
    {
        /// <summary>
        /// Names made of the prefix and a number come first, by the number ("COM2" before
        /// "COM10"); the other names follow in plain (ordinal) order.
        /// </summary>
        public static IEnumerable<string> OrderAsNumeric(this IEnumerable<string> source, string prefix)
        {
            return source
                .Select(x => new { Name = x, Number = NumberAfter(x, prefix) })
                .OrderBy(x => x.Number.HasValue ? 0 : 1)
                .ThenBy(x => x.Number)
                .ThenBy(x => x.Name, StringComparer.Ordinal)
                .Select(x => x.Name);
        }

        private static long? NumberAfter(string name, string prefix)
        {
            long number;
            if (name != null
                && name.StartsWith(prefix, StringComparison.Ordinal)
                && long.TryParse(name.Substring(prefix.Length), NumberStyles.None, CultureInfo.InvariantCulture, out number))
                return number;
            return null;
        }
    }
}
