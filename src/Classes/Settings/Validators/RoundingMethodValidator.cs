/*
 * Accepts a rounding method string when RoundingMethod.GetByCode returns a non-empty value.
 */
using System;
using com.aldalin.neofiscal.Commons.Helpers.Objects;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Enums;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class RoundingMethodValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            // Any exception from the lookup, or from the emptiness check on its result, becomes
            // false instead of propagating.
            try
            {
                return RoundingMethod.GetByCode(source).IsNotEmpty();
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
