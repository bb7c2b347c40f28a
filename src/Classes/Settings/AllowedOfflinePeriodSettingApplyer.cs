using System.Collections.Generic;
using com.aldalin.neofiscal.Commons.Validation.Assertions;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Contexts;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers.RemoteSettings;
using com.aldalin.neofiscaldriver.FRCore.FiscalizationService;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings
{
    /// <summary>
    /// Applies the allowed offline period (hours) pushed from the central settings; it is stored
    /// with the KKM in fiscal memory, so nothing is stored before the KKM is initialized.
    /// </summary>
    public class AllowedOfflinePeriodSettingApplyer : IRemoteSettingApplyer
    {
        public void Apply(DeviceContext deviceContext, SettingsStateView settingsState)
        {
            var allowedOfflinePeriod = settingsState.AllowedOfflinePeriod;
            AssertionHelper
                .AssertTrue(new OfflineAllowedPeriodValidator().IsValid(allowedOfflinePeriod))
                .Return("Допустимый период работы в автономном режиме не может превышать 72 часа");
            var kkmManager = deviceContext.FiscalMemory.FiscalizationManager.KKMManager;
            var kkmInfo = kkmManager.KKMInfo;
            // Not initialized yet, or nothing changed: no write to fiscal memory.
            if (kkmInfo == null || kkmInfo.AllowedOfflinePeriod == allowedOfflinePeriod)
                return;
            kkmManager.UpdateKKMInfo(kkm => kkm.AllowedOfflinePeriod = allowedOfflinePeriod);
        }

        /// <summary>
        /// The hash text uses the stored period; an uninitialized KKM gives
        /// "AllowedOfflinePeriod=" with an empty value.
        /// </summary>
        public IEnumerable<string> HashSource(DeviceContext deviceContext)
        {
            var kkmInfo = deviceContext.FiscalMemory.FiscalizationManager.KKMManager.KKMInfo;
            yield return "AllowedOfflinePeriod=" + (kkmInfo == null ? string.Empty : kkmInfo.AllowedOfflinePeriod.ToString());
        }
    }
}
