/*
 * Accepts a timeout from 0 to 105000 inclusive. For example, 105000 passes, while 105001 and -1
 * fail.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class TimeoutValueValidator : AbstractSettingValidator<int>
    {
        #region Overrides of AbstractSettingValidator<int>

        public override bool IsValid(int source)
        {
            return 0 <= source && source <= 105000;
        }

        #endregion
    }
}
