/*
 * Accepts payment type numbers only as exactly three distinct values, each from 2 to 4.
 */
using System;
using System.Linq;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class PaymentTypeNumbersValidator : AbstractSettingValidator<int[]>
    {
        #region Overrides of AbstractSettingValidator<int[]>

        public override bool IsValid(int[] source)
        {
            try
            {
                // Each broken rule throws a plain exception, which the catch turns into false. A
                // null array also ends there. For example, {4, 2, 3} passes, while {2, 3} and {2,
                // 3, 3} fail.
                if (source.Length != 3)
                    throw new Exception();
                if (source.Any(x => x < 2 || x > 4))
                    throw new Exception();
                if (source.GroupBy(x => x).Any(x => x.Count() > 1))
                    throw new Exception();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
