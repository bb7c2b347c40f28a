// Stand-in for the fiscal register core (service part): the register as a WCF service instance
// instead of a serial port device. It runs the same device emulation (state events, settings
// synchronization) and answers the state request from the fiscal memory.
using System;
using System.Linq;
using System.ServiceModel;
using com.aldalin.neofiscal.Commons.Logging;
using com.aldalin.neofiscaldriver.DeviceDrivers.Drivers.Configuration;
using com.aldalin.neofiscaldriver.DeviceDrivers.Protocol.Configurations;
using com.aldalin.neofiscaldriver.FRCore.Classes.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.DataBase;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Configurations;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Emulators;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Emulators.Configurations;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Helpers.DataExtractors.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.Enums;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Configuration;
using com.aldalin.neofiscaldriver.FRServiceContracts;
using com.aldalin.neofiscaldriver.FRServiceContracts.Classes;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.Enums;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Services
{
    // Hosted as one instance (new ServiceHost(instance, ...)).
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class FRServiceImpl : IFRService, IDisposable
    {
        private readonly StandartEmulatorConfiguration configuration;
        private DeviceEmulator emulator;

        public FRServiceImpl(HardwareFootprintSourceType hardwareFootprintSourceType, BehaviourConfiguration behaviourConfiguration, RoundingConfiguration roundingConfiguration, EmulatorType emulatorType, bool printQRCodeAsString, bool printXReportToFile, bool printZReportToFile, PrintAddressType printAddressType, string deviceAccessPassword, DeviceDriversConfiguration deviceDriversConfiguration, ProtocolConfiguration protocolConfiguration, FiscalizationConfiguration fiscalizationConfiguration, StateChangedEventHandler stateChanged, SettingsConfiguration settingsConfiguration, QRCodeConfiguration qrCodeConfiguration, QRCodeMarkConfiguration qrCodeMarkConfiguration, string documentLanguage)
        {
            configuration = new StandartEmulatorConfiguration(hardwareFootprintSourceType, behaviourConfiguration, roundingConfiguration, emulatorType,
                printQRCodeAsString, printXReportToFile, printZReportToFile, printAddressType, deviceAccessPassword, deviceDriversConfiguration,
                protocolConfiguration, fiscalizationConfiguration, stateChanged, settingsConfiguration, qrCodeConfiguration, qrCodeMarkConfiguration,
                documentLanguage);
        }

        // Starts the emulation thread; its own failures are logged (nobody else listens to them).
        public void InitializeService()
        {
            configuration.Initialize();
            emulator = DeviceEmulator.CreateInstance(configuration);
            emulator.ErrorOccured += Emulator_ErrorOccured;
            emulator.Start();
        }

        private void Emulator_ErrorOccured(object sender, EventArgs e)
        {
            Log.Error("Работа сервиса ККМ прервана из-за ошибки");
        }

        public KKMStateData GetKKMState()
        {
            var kkmInfo = DbContext.Filter<KKMInfo>().SingleOrDefault();
            var workSession = DbContext.Filter<WorkSession>().SingleOrDefault();
            return new KKMStateData
            {
                RNM = kkmInfo == null ? null : kkmInfo.RNM,
                SerialNumber = kkmInfo == null ? null : kkmInfo.SerialNumber,
                Mode = kkmInfo == null ? null : kkmInfo.Mode.Name(),
                IsWorkSessionOpen = new WorkSessionState(workSession).IsOpen
            };
        }

        public void Dispose()
        {
            if (emulator != null)
            {
                emulator.Stop();
                emulator.ErrorOccured -= Emulator_ErrorOccured;
                emulator.Dispose();
                emulator = null;
            }
            configuration.Dispose();
        }
    }
}
