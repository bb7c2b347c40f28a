/*
 * Accepts a key store path only when it is non-empty and File.Exists finds a file there. A
 * directory or a missing file gives false.
 */
using System.IO;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class KeyStorePathValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            if (string.IsNullOrEmpty(source))
                return false;
            if(!File.Exists(source))
                return false;
            return true;
        }

        #endregion
    }
}
