/*
 * Checks a fiscalization service address that arrives in a remote settings state and applies it to
 * a device. The address must be non-empty and a well-formed absolute URI. A monitoring
 * fiscalization processor then pings that address. Only after the ping succeeds is the address
 * written to application settings and set on the device's fiscalization configuration. HashSource
 * yields one key=value string built from the address currently held in that configuration.
 */
using System;
using System.Collections.Generic;
using com.aldalin.neofiscal.Commons.Helpers;
using com.aldalin.neofiscal.Commons.Helpers.CommonObjects;
using com.aldalin.neofiscal.Commons.Validation.Assertions;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Contexts;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers.RemoteSettings;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Processors;
using com.aldalin.neofiscaldriver.FRCore.FiscalizationService;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings
{
    public class FSCUrlSettingApplyer : IRemoteSettingApplyer
    {
        public void Apply(DeviceContext deviceContext, SettingsStateView settingsState)
        {
            var fiscalizationConfiguration = deviceContext.FiscalizationConfiguration;
            var kkmManager = deviceContext.FiscalMemory.FiscalizationManager.KKMManager;
            var fscServiceUrl = settingsState.FSCServiceUrl;
            // There is nothing to apply when neither the configuration nor the incoming state has
            // an address. If only one side is null, execution goes on to the assertions below.
            if (fiscalizationConfiguration.FSCServiceUrl == null && fscServiceUrl == null)
                return;
            AssertionHelper
                .AssertIsNotEmpty(fscServiceUrl)
                .Return("Переданный адрес сервиса фискализации не может быть пустым");
            AssertionHelper
                .AssertTrue(Uri.IsWellFormedUriString(fscServiceUrl, UriKind.Absolute))
                .Return("Переданный адрес сервиса фискализации имеет некорректный формат");
            var uri = new Uri(fscServiceUrl, UriKind.Absolute);
            // Uri overloads ==, so this compares the parsed addresses. An address equal to the
            // current one skips the ping and the save.
            if (uri == fiscalizationConfiguration.FSCServiceUrl)
                return;
            // The processor is created for the new address and disposed by the using block before
            // any setting is written. Any failure in construction or Ping is rethrown with the
            // address in the message and the original exception as the inner one.
            try
            {
                using (var monitoringFiscalizationProcessor = new MonitoringFiscalizationProcessor(
                    fiscalizationConfiguration,
                    kkmManager,
                    fscServiceUrl))
                {
                    monitoringFiscalizationProcessor.Ping();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Не удалось обратиться к сервису фискализации по ссылке: {0}".FillWith(fscServiceUrl), ex);
            }
            // This line is only reached after a successful ping. The settings store the raw
            // string, while the in-memory configuration gets the parsed Uri.
            ApplicationSettings.Default.FSCServiceUrl = fscServiceUrl;
            ApplicationSettings.Save();
            fiscalizationConfiguration.FSCServiceUrl = uri;
        }

        public IEnumerable<string> HashSource(DeviceContext deviceContext)
        {
            // When no address is configured, the null-conditional produces just "FSCServiceUrl="
            // with nothing after it.
            yield return "FSCServiceUrl=" + deviceContext.FiscalizationConfiguration.FSCServiceUrl?.ToString();
        }
    }
}
