namespace com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators
{
    /// <summary>
    /// Checks a setting's value. A rule may be broken by returning false or by throwing with its
    /// own message; either way the setting's reading fails with its key.
    /// </summary>
    public abstract class AbstractSettingValidator<T>
    {
        public abstract bool IsValid(T source);
    }
}
