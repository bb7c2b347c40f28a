/*
 * Accepts a measure unit code that is non-empty and at most five characters long.
 */
using com.aldalin.neofiscal.Commons.Helpers.Objects;
using com.aldalin.neofiscal.Commons.Validation.Assertions;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class MeasureUnitCodeValidator : AbstractSettingValidator<string>
    {
        public override bool IsValid(string source)
        {
            if (source.IsEmpty())
                return false;

            // An empty code returns false, but an overlong one fails the assertion instead. For
            // example, "abcde" passes and "abcdef" fails.
            AssertionHelper
                .AssertThat(source.Length)
                .IsLowerOrEqualThan(5)
                .Return("Код единицы измерения товара или услуги не может превышать {1} символов.");

            return true;
        }
    }
}
