using System;
using System.Collections;

namespace com.aldalin.neofiscal.Commons.Helpers.Objects
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// True for null, an empty string and a collection (any IEnumerable) without items.
        /// Any other object is not empty.
        /// </summary>
        public static bool IsEmpty(this object source)
        {
            if (source == null)
                return true;

            var enumerable = source as IEnumerable;
            if (enumerable == null)
                return false;

            var enumerator = enumerable.GetEnumerator();
            try
            {
                return !enumerator.MoveNext();
            }
            finally
            {
                (enumerator as IDisposable)?.Dispose();
            }
        }

        public static bool IsNotEmpty(this object source)
        {
            return !source.IsEmpty();
        }

        public static bool IsNotNull(this object source)
        {
            return source != null;
        }

        /// <summary>
        /// The text itself, or defaultValue when the text is null or empty.
        /// </summary>
        public static string IfEmpty(this string source, string defaultValue)
        {
            return source.IsEmpty() ? defaultValue : source;
        }
    }
}
