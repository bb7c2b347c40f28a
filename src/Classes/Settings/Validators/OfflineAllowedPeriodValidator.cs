/*
 * Accepts an offline allowed period, given in hours, when it is at most 72 hours.
 */
using System;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class OfflineAllowedPeriodValidator : AbstractSettingValidator<int>
    {
        #region Overrides of AbstractSettingValidator<int>

        public override bool IsValid(int source)
        {
            // For example, 72 passes and 73 fails. Hour counts too large for a TimeSpan throw, and
            // the catch turns that into false.
            try
            {
                var timeSpan = TimeSpan.FromHours(source);
                return timeSpan.TotalHours <= 72;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
