/*
 * Accepts a hardware footprint source type string only when HardwareFootprintSourceType.GetByCode
 * returns a non-null type for it.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using com.aldalin.neofiscaldriver.FRCore.Classes.Enums;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class HardwareFootprintSourceTypeValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            return HardwareFootprintSourceType.GetByCode(source) != null;
        }

        #endregion
    }
}
