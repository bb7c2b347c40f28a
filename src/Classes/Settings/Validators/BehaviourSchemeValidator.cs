/*
 * Accepts a behaviour scheme string only when BehaviourScheme.GetByCode returns a non-null scheme
 * for that code.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Enums;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class BehaviourSchemeValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            return BehaviourScheme.GetByCode(source) != null;
        }

        #endregion
    }
}
