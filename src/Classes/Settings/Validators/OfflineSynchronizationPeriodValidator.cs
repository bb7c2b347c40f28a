/*
 * Accepts an offline synchronization period in seconds when TimeSpan.FromSeconds accepts it,
 * reporting any exception as false. No other range is applied.
 */
using System;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class OfflineSynchronizationPeriodValidator : AbstractSettingValidator<int>
    {
        public override bool IsValid(int source)
        {
            try
            {
                TimeSpan.FromSeconds(source);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
