/*
 * Accepts a rounding targets string when RoundingTarget.Parse yields a non-empty result.
 */
using System;
using com.aldalin.neofiscal.Commons.Helpers.Objects;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Enums;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class RoundingTargetsValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            // Any exception thrown while parsing, for example on a malformed string, is reported
            // as false.
            try
            {
                return RoundingTarget.Parse(source).IsNotEmpty();
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
