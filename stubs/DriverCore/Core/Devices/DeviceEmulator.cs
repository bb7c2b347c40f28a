// Stand-in for the fiscal register core (device emulator part): the real emulator answers the
// cash-register program on a serial port; the stand-in opens no port. On its own thread it reads
// the fiscal memory, reports the initialization state and keeps the central settings synchronized
// with the FSC.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using com.aldalin.neofiscal.Commons.Logging;
using com.aldalin.neofiscaldriver.DeviceDrivers.Drivers.Configuration;
using com.aldalin.neofiscaldriver.DeviceDrivers.Protocol.Configurations;
using com.aldalin.neofiscaldriver.FRCore.Classes.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.DataBase;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Configurations;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Contexts;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Emulators.Configurations;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Helpers.DataExtractors.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.Enums;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Exceptions;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers;
using com.aldalin.neofiscaldriver.FRCore.FiscalizationService;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.Enums;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Emulators.Configurations
{
    public interface IDeviceEmulatorConfiguration
    {
        void Initialize();
    }

    // The emulator's settings as set by the program; PortName, BaudRate and Timeout are the host
    // side port (not opened by the stand-in).
    public class StandartEmulatorConfiguration : IDeviceEmulatorConfiguration, IDisposable
    {
        // The last configuration created; the static copy printers read the printer settings from it.
        internal static StandartEmulatorConfiguration Last { get; private set; }

        public HardwareFootprintSourceType HardwareFootprintSourceType { get; private set; }
        public BehaviourConfiguration BehaviourConfiguration { get; private set; }
        public RoundingConfiguration RoundingConfiguration { get; private set; }
        public EmulatorType EmulatorType { get; private set; }
        public bool PrintQRCodeAsString { get; private set; }
        public bool PrintXReportToFile { get; private set; }
        public bool PrintZReportToFile { get; private set; }
        public PrintAddressType PrintAddressType { get; private set; }
        public string DeviceAccessPassword { get; private set; }
        public DeviceDriversConfiguration DeviceDriversConfiguration { get; private set; }
        public ProtocolConfiguration ProtocolConfiguration { get; private set; }
        public FiscalizationConfiguration FiscalizationConfiguration { get; private set; }
        public StateChangedEventHandler StateChanged { get; private set; }
        public SettingsConfiguration SettingsConfiguration { get; private set; }
        public QRCodeConfiguration QRCodeConfiguration { get; private set; }
        public QRCodeMarkConfiguration QRCodeMarkConfiguration { get; private set; }
        public string DocumentLanguage { get; private set; }

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public int Timeout { get; set; }

        public StandartEmulatorConfiguration(HardwareFootprintSourceType hardwareFootprintSourceType, BehaviourConfiguration behaviourConfiguration, RoundingConfiguration roundingConfiguration, EmulatorType emulatorType, bool printQRCodeAsString, bool printXReportToFile, bool printZReportToFile, PrintAddressType printAddressType, string deviceAccessPassword, DeviceDriversConfiguration deviceDriversConfiguration, ProtocolConfiguration protocolConfiguration, FiscalizationConfiguration fiscalizationConfiguration, StateChangedEventHandler stateChanged, SettingsConfiguration settingsConfiguration, QRCodeConfiguration qrCodeConfiguration, QRCodeMarkConfiguration qrCodeMarkConfiguration, string documentLanguage)
        {
            HardwareFootprintSourceType = hardwareFootprintSourceType;
            BehaviourConfiguration = behaviourConfiguration;
            RoundingConfiguration = roundingConfiguration;
            EmulatorType = emulatorType;
            PrintQRCodeAsString = printQRCodeAsString;
            PrintXReportToFile = printXReportToFile;
            PrintZReportToFile = printZReportToFile;
            PrintAddressType = printAddressType;
            DeviceAccessPassword = deviceAccessPassword;
            DeviceDriversConfiguration = deviceDriversConfiguration;
            ProtocolConfiguration = protocolConfiguration;
            FiscalizationConfiguration = fiscalizationConfiguration;
            StateChanged = stateChanged;
            SettingsConfiguration = settingsConfiguration;
            QRCodeConfiguration = qrCodeConfiguration;
            QRCodeMarkConfiguration = qrCodeMarkConfiguration;
            DocumentLanguage = documentLanguage;
            Last = this;
        }

        // Nothing to prepare: the stand-in opens no port.
        public void Initialize()
        {
        }

        // Nothing to release: the stand-in holds no port.
        public void Dispose()
        {
        }
    }
}

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Emulators
{
    public class DeviceEmulator : IDisposable
    {
        private readonly StandartEmulatorConfiguration configuration;
        private readonly ManualResetEvent stopRequested = new ManualResetEvent(false);
        private readonly InitializationManager initializationManager;
        private readonly KKMManager kkmManager;
        private readonly DeviceContext deviceContext;
        private volatile bool stopped;
        private Thread thread;

        // Raised from the emulator's thread when its own work fails.
        public event EventHandler ErrorOccured;

        private DeviceEmulator(StandartEmulatorConfiguration configuration)
        {
            this.configuration = configuration;
            initializationManager = new InitializationManager(configuration.FiscalizationConfiguration);
            kkmManager = new KKMManager(RaiseStateChanged);
            deviceContext = new DeviceContext(configuration.FiscalizationConfiguration, new FiscalMemoryContext(new FiscalizationManager(kkmManager)));
        }

        public static DeviceEmulator CreateInstance(IDeviceEmulatorConfiguration configuration)
        {
            return new DeviceEmulator((StandartEmulatorConfiguration)configuration);
        }

        public void Start()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "DeviceEmulator" };
            thread.Start();
        }

        // Ends the thread without waiting for it: it may be waiting on the UI thread, which calls Stop.
        public void Stop()
        {
            stopped = true;
            stopRequested.Set();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Run()
        {
            try
            {
                var initialized = kkmManager.KKMInfo != null;
                if (initialized)
                    RaiseInitialized();
                else
                    RaiseStateChanged(new InitializationRequiredStateChangedEventArgs(initializationManager));

                while (true)
                {
                    if (!initialized && initializationManager.Confirmed.WaitOne(0))
                    {
                        initialized = true;
                        RaiseInitialized();
                    }

                    SynchronizeSettings();

                    // The period is read from the live configuration each time; 0 waits only for
                    // the stop (or, before initialization, for the confirmation).
                    var timeout = configuration.FiscalizationConfiguration.SettingsSynchronizationTimeout;
                    var handles = initialized
                        ? new WaitHandle[] { stopRequested }
                        : new WaitHandle[] { stopRequested, initializationManager.Confirmed };
                    if (WaitHandle.WaitAny(handles, timeout > 0 ? timeout * 1000 : Timeout.Infinite) == 0)
                        return;
                }
            }
            catch (Exception x)
            {
                if (stopped)
                    return;
                Log.Error(x);
                var errorOccured = ErrorOccured;
                if (errorOccured != null)
                    errorOccured(this, EventArgs.Empty);
            }
        }

        private void RaiseStateChanged(BaseStateChangedEventArgs e)
        {
            var stateChanged = configuration.StateChanged;
            if (!stopped && stateChanged != null)
                stateChanged(e);
        }

        private void RaiseInitialized()
        {
            var kkmInfo = kkmManager.KKMInfo;
            var workSession = DbContext.Filter<WorkSession>().SingleOrDefault();
            RaiseStateChanged(new InitializedStateChangedEventArgs(new KKMState(kkmInfo), new WorkSessionState(workSession)));
        }

        // Fetches the central settings and hands them to every applyer; the FSC's reachability sets
        // the KKM's mode.
        private void SynchronizeSettings()
        {
            var fiscalizationConfiguration = configuration.FiscalizationConfiguration;
            if (fiscalizationConfiguration.FSCServiceUrl == null)
                return;

            var applyers = configuration.SettingsConfiguration != null && configuration.SettingsConfiguration.Applyers != null
                ? configuration.SettingsConfiguration.Applyers
                : new List<Fiscalization.Managers.RemoteSettings.IRemoteSettingApplyer>();

            var hashSource = new List<string>();
            foreach (var applyer in applyers)
            {
                try
                {
                    hashSource.AddRange(applyer.HashSource(deviceContext));
                }
                catch (Exception x)
                {
                    Log.Error("Не удалось получить значение настройки {0}: {1}", applyer.GetType().Name, x);
                }
            }

            SettingsStateView settingsState;
            try
            {
                settingsState = new FiscalizationServiceClient(fiscalizationConfiguration, fiscalizationConfiguration.FSCServiceUrl).GetSettings(Sha256Hex(string.Join("\n", hashSource)));
            }
            catch (OnlineFiscalizationException x)
            {
                Log.Error("Не удалось получить настройки от сервиса фискализации: {0}", x.Message);
                ChangeMode(false);
                return;
            }
            catch (Exception x)
            {
                Log.Error("Сервис фискализации отказал в получении настроек: {0}", x.Message);
                ChangeMode(true);
                return;
            }
            ChangeMode(true);

            foreach (var applyer in applyers)
            {
                try
                {
                    applyer.Apply(deviceContext, settingsState);
                }
                catch (Exception x)
                {
                    Log.Error("Не удалось применить настройку {0}: {1}", applyer.GetType().Name, x);
                }
            }
        }

        // Reachable: Normal. Unreachable: Normal becomes Autonomous, and Autonomous becomes Lock once
        // AllowedOfflinePeriod hours have passed since the last change. Only for an initialized KKM.
        private void ChangeMode(bool fscReachable)
        {
            var kkmInfo = kkmManager.KKMInfo;
            if (kkmInfo == null)
                return;

            Mode mode;
            if (fscReachable)
                mode = Mode.Normal;
            else if (kkmInfo.Mode == Mode.Normal)
                mode = Mode.Autonomous;
            else if (kkmInfo.Mode == Mode.Autonomous && DateTime.Now - kkmInfo.ModeChangedDateTime >= TimeSpan.FromHours(kkmInfo.AllowedOfflinePeriod))
                mode = Mode.Lock;
            else
                mode = kkmInfo.Mode;

            if (mode == kkmInfo.Mode)
                return;
            Log.Info("Режим работы ККМ меняется с {0} на {1}", kkmInfo.Mode.Name(), mode.Name());
            kkmManager.UpdateKKMInfo(x =>
            {
                x.Mode = mode;
                x.ModeChangedDateTime = DateTime.Now;
            });
        }

        private static string Sha256Hex(string text)
        {
            using (var sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(x => x.ToString("x2")));
        }
    }
}
