namespace com.aldalin.neofiscal.Commons.Localization.LanguageContextProviders
{
    /// <summary>
    /// Gives the language texts are looked up in ("" or null = the default language).
    /// </summary>
    public class LanguageContextProvider
    {
        public string Language { get; }

        public LanguageContextProvider(string language)
        {
            this.Language = language;
        }
    }
}
