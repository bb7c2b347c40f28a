// Stand-in for the fiscal register core (fiscalization managers part): the KKM's stored state, its
// initialization through the FSC, the remote settings applyers and the FSC ping.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using com.aldalin.neofiscaldriver.FRCore.Classes.DataBase;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Contexts;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.Helpers.Mutexes;
using com.aldalin.neofiscaldriver.FRCore.FiscalizationService;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.Enums;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers
{
    public class FiscalizationManager
    {
        public KKMManager KKMManager { get; private set; }

        public FiscalizationManager(KKMManager kkmManager)
        {
            KKMManager = kkmManager;
        }
    }

    public class KKMManager
    {
        private readonly StateChangedEventHandler stateChanged;

        // stateChanged receives KKMStateChangedEventArgs on every update (may be null).
        public KKMManager(StateChangedEventHandler stateChanged)
        {
            this.stateChanged = stateChanged;
        }

        // The stored KKMInfo; null when the KKM is not initialized.
        public KKMInfo KKMInfo
        {
            get { return DbContext.Filter<KKMInfo>().SingleOrDefault(); }
        }

        // Changes the stored KKMInfo and reports the new KKM state (outside the fiscal memory lock).
        public void UpdateKKMInfo(Action<KKMInfo> update)
        {
            KKMInfo kkmInfo = null;
            DbContext.Update(data =>
            {
                if (data.KKMInfo == null)
                    throw new InvalidOperationException("ККМ не инициализирована");
                update(data.KKMInfo);
                kkmInfo = data.KKMInfo;
            });
            if (stateChanged != null)
                stateChanged(new KKMStateChangedEventArgs(new KKMState(kkmInfo)));
        }
    }

    public interface IInitializationManager
    {
        KKMInitializationView GetInitializationData(string initializationToken);
        void ConfirmInitialization(string initializationToken, KKMInitializationView initializationData);
    }

    public class InitializationManager : IInitializationManager
    {
        private readonly FiscalizationConfiguration fiscalizationConfiguration;

        // Set once the initialization is confirmed; the emulator then reports the initialized state.
        internal readonly ManualResetEvent Confirmed = new ManualResetEvent(false);

        public InitializationManager(FiscalizationConfiguration fiscalizationConfiguration)
        {
            this.fiscalizationConfiguration = fiscalizationConfiguration;
        }

        // The registration data the FSC holds for the token.
        public KKMInitializationView GetInitializationData(string initializationToken)
        {
            return new FiscalizationServiceClient(fiscalizationConfiguration, fiscalizationConfiguration.FSCServiceUrl).GetRegistration(initializationToken);
        }

        // Confirms the token with the FSC, then writes the KKM (normal mode) and an unopened work
        // session to the fiscal memory and takes the initialized lock.
        public void ConfirmInitialization(string initializationToken, KKMInitializationView initializationData)
        {
            new FiscalizationServiceClient(fiscalizationConfiguration, fiscalizationConfiguration.FSCServiceUrl).Confirm(initializationToken);
            DbContext.Update(data =>
            {
                data.KKMInfo = new KKMInfo
                {
                    RNM = initializationData.RNM,
                    SerialNumber = initializationData.SerialNumber,
                    TaxPayer = initializationData.TaxPayer,
                    BIN = initializationData.BIN,
                    Taxation = initializationData.Taxation,
                    Department = initializationData.Department,
                    CashDeskCode = initializationData.CashDeskCode,
                    Address = initializationData.Address,
                    ShortAddress = initializationData.ShortAddress,
                    OFDType = initializationData.OFDType,
                    Mode = Mode.Normal,
                    ModeChangedDateTime = DateTime.Now
                };
                data.WorkSession = new WorkSession { Number = 1 };
            });
            if (NFDMutexManager.ObtainInitializedMutex(initializationData.RNM) != NFDMutexObtainError.NO_ERROR)
                throw new InvalidOperationException(string.Format("ККМ с РНМ {0} уже используется другой копией программы", initializationData.RNM));
            Confirmed.Set();
        }
    }
}

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers.RemoteSettings
{
    // Applies one part of the central settings; HashSource gives the lines of the current values
    // that the hash sent to the FSC is made of.
    public interface IRemoteSettingApplyer
    {
        void Apply(DeviceContext deviceContext, SettingsStateView settingsState);
        IEnumerable<string> HashSource(DeviceContext deviceContext);
    }
}

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Processors
{
    using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers;

    // Checks that an FSC address answers.
    public class MonitoringFiscalizationProcessor : IDisposable
    {
        private readonly FiscalizationServiceClient client;

        public MonitoringFiscalizationProcessor(FiscalizationConfiguration fiscalizationConfiguration, KKMManager kkmManager, string fscServiceUrl)
        {
            client = new FiscalizationServiceClient(fiscalizationConfiguration, new Uri(fscServiceUrl, UriKind.Absolute));
        }

        // Throws when the FSC at the address does not answer "ping" with a 2xx status.
        public void Ping()
        {
            client.Ping();
        }

        public void Dispose()
        {
        }
    }
}
