using System;
using System.Collections.Generic;
using com.aldalin.neofiscal.Commons.Helpers.Objects;
using com.aldalin.neofiscal.Commons.Validation.Assertions;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Contexts;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers.RemoteSettings;
using com.aldalin.neofiscaldriver.FRCore.FiscalizationService;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings
{
    /// <summary>
    /// Applies the OFD address pushed from the central settings; it is stored with the KKM in
    /// fiscal memory, so nothing is stored before the KKM is initialized.
    /// </summary>
    public class OFDUrlSettingApplyer : IRemoteSettingApplyer
    {
        public void Apply(DeviceContext deviceContext, SettingsStateView settingsState)
        {
            var ofdUrl = settingsState.OFDUrl;
            // An empty address is allowed; a given one must be an absolute URI.
            if (ofdUrl.IsNotEmpty())
            {
                AssertionHelper
                    .AssertTrue(Uri.IsWellFormedUriString(ofdUrl, UriKind.Absolute))
                    .Return("Переданный адрес ОФД имеет некорректный формат");
            }
            var kkmManager = deviceContext.FiscalMemory.FiscalizationManager.KKMManager;
            var kkmInfo = kkmManager.KKMInfo;
            // Not initialized yet, or nothing changed: no write to fiscal memory.
            if (kkmInfo == null || kkmInfo.OFDUrl == ofdUrl)
                return;
            kkmManager.UpdateKKMInfo(kkm => kkm.OFDUrl = ofdUrl);
        }

        /// <summary>
        /// The hash text uses the stored address; an uninitialized KKM gives "OFDUrl=" with an
        /// empty value.
        /// </summary>
        public IEnumerable<string> HashSource(DeviceContext deviceContext)
        {
            var kkmInfo = deviceContext.FiscalMemory.FiscalizationManager.KKMManager.KKMInfo;
            yield return "OFDUrl=" + kkmInfo?.OFDUrl;
        }
    }
}
