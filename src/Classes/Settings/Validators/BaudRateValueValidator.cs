/*
 * Accepts a baud rate only if it is one of the seven listed serial speeds from 2400 to 115200. For
 * example, 9600 passes and 14400 fails.
 */
using System.Linq;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class BaudRateValueValidator : AbstractSettingValidator<int>
    {
        #region Overrides of AbstractSettingValidator<int>

        public override bool IsValid(int source)
        {
            int[] allowedValues = { 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
            return allowedValues.Contains(source);
        }

        #endregion
    }
}
