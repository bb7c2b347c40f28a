/*
 * Accepts a printer driver type string only when PrinterDriverType.GetByCode returns a non-null
 * value for it.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using com.aldalin.neofiscaldriver.DeviceDrivers.Enums.Drivers;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class PrinterDriverTypeValidator : AbstractSettingValidator<string>
    {
        public override bool IsValid(string source)
        {
            return PrinterDriverType.GetByCode(source) != null;
        }
    }
}
