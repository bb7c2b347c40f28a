namespace com.aldalin.neofiscal.Commons.Localization
{
    /// <summary>
    /// One localization scope with its own manager.
    /// </summary>
    public class LocalizationContext
    {
        public LocalizationManager LocalizationManager { get; } = new LocalizationManager();
    }
}
