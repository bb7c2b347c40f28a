/*
 * Accepts a default context cashier value whenever the string is neither null nor empty. Its
 * content is not checked.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class DefaultContextCashierValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            return !string.IsNullOrEmpty(source);
        }

        #endregion
    }
}
