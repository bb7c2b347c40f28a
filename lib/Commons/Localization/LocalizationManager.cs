using System;
using System.Collections.Generic;
using System.Reflection;
using com.aldalin.neofiscal.Commons.Localization.LanguageContextProviders;

namespace com.aldalin.neofiscal.Commons.Localization
{
    /// <summary>
    /// Holds the texts loaded from localization resources and looks them up in the language of the
    /// language context provider.
    /// </summary>
    public class LocalizationManager
    {
        // Key -> language -> text.
        private readonly Dictionary<string, Dictionary<string, string>> texts =
            new Dictionary<string, Dictionary<string, string>>();

        private LanguageContextProvider languageContextProvider;

        /// <summary>
        /// Loads the XML resource from the assembly (full or simple name). Texts of a later
        /// resource replace those of an earlier one with the same key and language.
        /// </summary>
        public LocalizationManager AddEmbeddedResource(string assemblyName, string resourceName)
        {
            var assembly = Assembly.Load(assemblyName);

            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    throw new InvalidOperationException(
                        "Ресурс локализации " + resourceName + " не найден в сборке " + assemblyName);

                foreach (var text in LocalizationData.Read(stream))
                {
                    Dictionary<string, string> values;
                    if (!this.texts.TryGetValue(text.Key, out values))
                        this.texts[text.Key] = values = new Dictionary<string, string>();

                    foreach (var value in text.Value)
                        values[value.Key] = value.Value;
                }
            }

            return this;
        }

        public LocalizationManager SetLanguageContextProvider(LanguageContextProvider provider)
        {
            this.languageContextProvider = provider;
            return this;
        }

        /// <summary>
        /// Ends the configuration chain. Loading is done by AddEmbeddedResource, so nothing is
        /// left to do here.
        /// </summary>
        public void MarkAsInitialized()
        {
        }

        /// <summary>
        /// The text for the provider's language, else the default language ("") text, else the
        /// key itself. Without a provider the default language is used.
        /// </summary>
        public string GetString(string key)
        {
            Dictionary<string, string> values;
            if (!this.texts.TryGetValue(key, out values))
                return key;

            var language = this.languageContextProvider?.Language ?? string.Empty;

            string text;
            if (values.TryGetValue(language, out text) || values.TryGetValue(string.Empty, out text))
                return text;

            return key;
        }
    }
}
