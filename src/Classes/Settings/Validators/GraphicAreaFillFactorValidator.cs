/*
 * Accepts a graphic area fill factor only within 0.1 to 1.0.
 */
using com.aldalin.neofiscal.Commons.Helpers.CommonObjects;
using com.aldalin.neofiscal.Commons.Validation.Assertions;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class GraphicAreaFillFactorValidator : AbstractSettingValidator<float>
    {
        #region Overrides of AbstractSettingValidator<float>

        public override bool IsValid(float source)
        {
            // An out-of-range value fails the assertion with a message naming the value and both
            // bounds. The method reaches return true only when the assertion passes.
            AssertionHelper
                .AssertThat(source)
                .IsBetween(0.1f, 1.0f)
                .Return(@"Печатаемое устройство не поддерживает значение настройки DeviceConfiguration.QRCodeMark.GraphicAreaFillFactor равное '{0}'. Доступные значения находятся в диапазоне: {1}-{2}".FillWith(source, 0.1f, 1.0f));
            return true;
        }

        #endregion
    }
}
