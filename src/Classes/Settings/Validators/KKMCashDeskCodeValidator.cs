/*
 * Accepts a cash desk code whenever the string is neither null nor empty. No format or length
 * check is applied.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class KKMCashDeskCodeValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            return !string.IsNullOrEmpty(source);
        }

        #endregion
    }
}
