/*
 * Accepts a document number source string only when DocumentNumberSource.GetByCode returns a
 * non-null value for that code.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Enums;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class DocumentNumberSourceValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            return DocumentNumberSource.GetByCode(source) != null;
        }
        #endregion
    }
}
