/*
 * Accepts an emulator type string only when EmulatorType.GetByCode returns a non-null emulator
 * type for it.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using com.aldalin.neofiscaldriver.FRCore.Classes.Enums;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class EmulatorTypeValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            return EmulatorType.GetByCode(source) != null;
        }

        #endregion
    }
}
