/*
 * Accepts the last operation client system GUID whenever the string is neither null nor empty. It
 * is not parsed as a GUID.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class LastOperationClientsystemGuidValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            return !string.IsNullOrEmpty(source);
        }

        #endregion
    }
}
