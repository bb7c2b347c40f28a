using System;
using System.Linq;

namespace com.aldalin.neofiscal.Commons.Helpers.Enums
{
    public static class EnumHelper
    {
        /// <summary>
        /// Enum.Parse for T; throws when the text does not parse.
        /// </summary>
        public static T Parse<T>(string source, bool ignoreCase) where T : struct
        {
            return (T)Enum.Parse(typeof(T), source, ignoreCase);
        }

        /// <summary>
        /// Splits the text by the delimiter and parses each part as T; throws when any part does
        /// not parse.
        /// </summary>
        public static T[] Parse<T>(string source, string delimiter, bool ignoreCase) where T : struct
        {
            return source
                .Split(new[] { delimiter }, StringSplitOptions.None)
                .Select(x => Parse<T>(x, ignoreCase))
                .ToArray();
        }
    }
}
