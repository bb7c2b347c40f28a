using System;
using System.Collections.Generic;
using System.Linq;

namespace com.aldalin.neofiscal.Commons.Helpers.Collections.Generic
{
    public static class ITEnumerableExtensions
    {
        /// <summary>
        /// Joins the selected values of the items with the separator.
        /// </summary>
        public static string ToString<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector, string separator)
        {
            return string.Join(separator, source.Select(selector));
        }
    }
}
