/*
 * Accepts any COM port name that is neither null nor empty. No check is made that the port exists.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class COMPortNameValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            return !string.IsNullOrEmpty(source);
        }

        #endregion
    }
}
