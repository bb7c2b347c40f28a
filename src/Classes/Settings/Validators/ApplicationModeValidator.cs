/*
 * Accepts an application mode string only when ApplicationMode.GetByCode returns a non-null mode
 * for it.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Enums;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class ApplicationModeValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            return ApplicationMode.GetByCode(source) != null;
        }

        #endregion
    }
}
