/*
 * Sets up the localization manager from the configured document language. It registers the
 * embedded localization XML resource of the named assembly, installs a language context provider
 * for that language, and marks the manager initialized.
 */
using System;
using com.aldalin.neofiscal.Commons.Localization;
using com.aldalin.neofiscal.Commons.Localization.Extensions;
using com.aldalin.neofiscal.Commons.Localization.LanguageContextProviders;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Localization
{

    public static class ApplicationLocalizationConfiguration
    {
        public static void Configure(LocalizationManager localizationManager)
        {
            // An unsupported language throws before the manager is changed, so it is never
            // initialized with a language it does not allow.
            if (!ApplicationSettings.Default.DocumentLanguage.IsLanguageAllowed())
                throw new NotSupportedException(
                    "Ошибка конфигурирования системы язык " + ApplicationSettings.Default.DocumentLanguage +
                    " не поддерживается в системе");
            localizationManager
                .AddEmbeddedResource(@"NeoFiscalDriver, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null",
                    "com.aldalin.neofiscaldriver.NeoFiscalDriver.Localization.neofiscaldriver-localizationdata.xml")
                .SetLanguageContextProvider(new LanguageContextProvider(ApplicationSettings.Default.DocumentLanguage))
                .MarkAsInitialized();
        }
    }
}
