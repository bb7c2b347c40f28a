using System;
using System.Linq;

namespace com.aldalin.neofiscal.Commons.Localization.Extensions
{
    public static class LanguageExtensions
    {
        private const string DataResourceSuffix = "localizationdata.xml";

        /// <summary>
        /// True for the default language ("" or null). Otherwise true when a localization data
        /// resource (name ending with "localizationdata.xml") of an assembly loaded in the
        /// AppDomain has a value in this language. Does not need the resources to be added to a
        /// LocalizationManager first.
        /// </summary>
        public static bool IsLanguageAllowed(this string language)
        {
            if (string.IsNullOrEmpty(language))
                return true;

            // Dynamic assemblies have no manifest resources to read.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(x => !x.IsDynamic))
            {
                foreach (var resourceName in assembly.GetManifestResourceNames()
                    .Where(x => x.EndsWith(DataResourceSuffix, StringComparison.OrdinalIgnoreCase)))
                {
                    using (var stream = assembly.GetManifestResourceStream(resourceName))
                    {
                        if (LocalizationData.Read(stream).Values.Any(x => x.ContainsKey(language)))
                            return true;
                    }
                }
            }

            return false;
        }
    }
}
