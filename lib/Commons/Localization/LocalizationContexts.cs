namespace com.aldalin.neofiscal.Commons.Localization
{
    public static class LocalizationContexts
    {
        /// <summary>
        /// The application-wide context (one instance for the whole process).
        /// </summary>
        public static LocalizationContext ApplicationLocalizationContext { get; } = new LocalizationContext();
    }
}
