/*
 * Applies the settings synchronization timeout from a remote settings state. It asserts the value
 * is not negative, saves it to application settings and then copies it into the device's
 * fiscalization configuration.
 */
using System.Collections.Generic;
using com.aldalin.neofiscal.Commons.Validation.Assertions;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Contexts;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers.RemoteSettings;
using com.aldalin.neofiscaldriver.FRCore.FiscalizationService;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings
{
    public class SettingsSynchronizationTimeoutSettingApplyer : IRemoteSettingApplyer
    {
        public void Apply(DeviceContext deviceContext, SettingsStateView settingsState)
        {
            // A negative value fails here before anything is saved. Zero passes.
            AssertionHelper.AssertThat(settingsState.SettingsSynchronizationTimeout)
                .IsGreaterOrEqualThan(0)
                .Return("Таймаут синхронизации настроек не может быть меньше нуля");
            ApplicationSettings.Default.SettingsSynchronizationTimeout = settingsState.SettingsSynchronizationTimeout;
            ApplicationSettings.Save();
            deviceContext.FiscalizationConfiguration.SettingsSynchronizationTimeout = settingsState.SettingsSynchronizationTimeout;
        }

        public IEnumerable<string> HashSource(DeviceContext deviceContext)
        {
            // The hash entry comes from the in-memory configuration, not from the saved setting.
            yield return "SettingsSynchronizationTimeout=" + deviceContext.FiscalizationConfiguration.SettingsSynchronizationTimeout.ToString();
        }
    }
}
