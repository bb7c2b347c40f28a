/*
 * Accepts a money box driver type string only when MoneyBoxDriverType.GetByCode returns a non-null
 * value for it.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using com.aldalin.neofiscaldriver.DeviceDrivers.Enums.Drivers;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class MoneyBoxDriverTypeValidator : AbstractSettingValidator<string>
    {
        public override bool IsValid(string source)
        {
            return MoneyBoxDriverType.GetByCode(source) != null;
        }
    }
}
