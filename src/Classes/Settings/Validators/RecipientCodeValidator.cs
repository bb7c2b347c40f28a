/*
 * Accepts a recipient code of at most 1024 characters. The content of the code is not checked.
 */
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Enums;
using com.aldalin.neofiscal.Commons.Helpers.CommonObjects;
using com.aldalin.neofiscal.Commons.Validation.Assertions;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class RecipientCodeValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            // For example, 1024 characters pass and 1025 fail the assertion with a message filled
            // with the limit. The method reaches return true only when the length check passes.
            AssertionHelper
                .AssertThat(source.Length)
                .IsLowerOrEqualThan(1024)
                .Return(@"Длина значения настройки DeviceConfiguration.QRCodeMark.RecipientCode не должна превышать {0} символа".FillWith(1024));
            return true;
        }

        #endregion
    }
}
