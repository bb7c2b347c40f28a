/*
 * Parses a localization XML stream into a dictionary of texts by key and then by language;
 * LocalizationManager merges the result into its own texts, and IsLanguageAllowed scans it for a
 * language.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace com.aldalin.neofiscal.Commons.Localization
{
    /// <summary>
    /// Reads the localization XML:
    /// &lt;localization&gt;&lt;text key="K"&gt;&lt;value lang="kk"&gt;...&lt;/value&gt;&lt;/text&gt;&lt;/localization&gt;
    /// lang="" is the default language.
    /// </summary>
    internal static class LocalizationData
    {
        /// <summary>
        /// Texts by key, then by language.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> Read(Stream stream)
        {
            var texts = new Dictionary<string, Dictionary<string, string>>();

            // Only the text elements directly under the root are read. A later text element with
            // the same key adds to the earlier one's values.
            foreach (var text in XDocument.Load(stream).Root.Elements("text"))
            {
                var key = (string)text.Attribute("key");
                Dictionary<string, string> values;
                if (!texts.TryGetValue(key, out values))
                    texts[key] = values = new Dictionary<string, string>();

                // A value without a lang attribute is stored under the default language "". A
                // repeated language keeps the last value.
                foreach (var value in text.Elements("value"))
                    values[(string)value.Attribute("lang") ?? string.Empty] = value.Value;
            }

            return texts;
        }
    }
}
