/*
 * Checks the payment type numbers that are mapped onto the fiscalizer's payment types. The array
 * may hold at most two entries, each from 2 to 4, with no repeats.
 */
using System.Linq;
using com.aldalin.neofiscal.Commons.Validation.Assertions;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Helpers.FetchingHelpers;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class PaymentTypeNumbersMatchingTemplateValidator : AbstractSettingValidator<int[]>
    {
        #region Overrides of AbstractSettingValidator<int[]>

        public override bool IsValid(int[] source)
        {
            // Zero, one or two entries pass. Three or more fail with the message.
            AssertionHelper
                .AssertThat(source.Length)
                .IsNotGreaterThan(2)
                .Return("ДОЛЖНЫ БЫТЬ ЗАДАНЫ СОПОСТАВЛЕНИЯ НОМЕРОВ ТИПОВ ОПЛАТ С ТИПАМИ ОПЛАТ ПРОГРАММНОГО ФИСКАЛИЗАТОРА " 
                    + "НЕ БОЛЕЕ ЧЕМ ДЛЯ 2-х ТИПОВ ОПЛАТЫ (ВСЕГО [3] - [1] ПРЕДОПРЕДЕЛЕННЫЙ / НАЛИЧНЫМИ)");
            // Every entry must lie between 2 and 4 inclusive. For example, {3, 4} passes, while
            // {1, 3} and {3, 5} fail.
            AssertionHelper
                .AssertNone(source.ThatHas(x => x < 2 || x > 4))
                .Return("ДЛЯ СОПОСТАВЛЕНИЯ НОМЕРОВ ТИПОВ ОПЛАТ С ТИПАМИ ОПЛАТ ПРОГРАММНОГО ФИСКАЛИЗАТОРА " 
                    + "ДОЛЖНЫ БЫТЬ ИСПОЛЬЗОВАНЫ НОМЕРА ТИПОВ ОПЛАТЫ ТОЛЬКО ОТ 2-х до 4-х");
            // Grouping by value exposes repeats. For example, {3, 3} fails here, even though it
            // passed both earlier checks.
            AssertionHelper
                .AssertNone(source.GroupBy(x => x).ThatHas(x => x.Count() > 1))
                .Return("ДЛЯ СОПОСТАВЛЕНИЯ НОМЕРОВ ТИПОВ ОПЛАТ С ТИПАМИ ОПЛАТ ПРОГРАММНОГО ФИСКАЛИЗАТОРА " 
                    + "ДОЛЖНЫ БЫТЬ ИСПОЛЬЗОВАНЫ УНИКАЛЬНЫЕ НОМЕРА ТИПОВ ОПЛАТЫ");
            // The method reaches this line only after all three assertions pass.
            return true;
        }

        #endregion
    }
}
