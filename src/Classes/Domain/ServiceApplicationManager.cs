/*
 * Hosts a fiscal register service over WCF and drives its lifecycle. Start first tears down
 * anything left from an earlier run, then builds a 50 ms Windows Forms error timer, an
 * FRServiceImpl configured from ApplicationSettings.Default, and a ServiceHost that exposes
 * IFRService. Stop, Dispose and the finalizer tear these down in reverse order: host, then
 * service, then timer. Failures caught in Start or Stop only set ErrorOccured; the timer notices
 * the flag, calls Stop and sets the ErrorOccured state. Each state change is published through
 * StateChanged, and emulator state events from the service are passed on through
 * EmulatorStateChanged.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Windows.Forms;
using com.aldalin.neofiscal.Commons.Helpers.Objects;
using com.aldalin.neofiscal.Commons.Logging;
using com.aldalin.neofiscal.Commons.ParameterStrings;
using com.aldalin.neofiscaldriver.ApplicationCommons.Application.States;
using com.aldalin.neofiscaldriver.DeviceDrivers.Drivers.Configuration;
using com.aldalin.neofiscaldriver.DeviceDrivers.Enums;
using com.aldalin.neofiscaldriver.DeviceDrivers.Enums.Drivers;
using com.aldalin.neofiscaldriver.DeviceDrivers.Protocol.Configurations;
using com.aldalin.neofiscaldriver.FRCore.Classes.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Configurations;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Enums;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Helpers.DataExtractors.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Services;
using com.aldalin.neofiscaldriver.FRCore.Classes.Enums;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers.RemoteSettings;
using com.aldalin.neofiscaldriver.FRServiceContracts.Classes;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Domain
{
    /// <summary>
    /// Менеджер приложения, управляющий сервисом ККМ
    /// </summary>
    public class ServiceApplicationManager : IApplicationManager, IDisposable
    {
        #region Реализация свойств,делегатов, событий

        /// <summary>
        /// Возникает при изменении состояния приложения
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Возникает при изменении состояния эмулятора ФП
        /// </summary>
        public event StateChangedEventHandler EmulatorStateChanged;


        /// <summary>
        /// Текущее состояние приложения
        /// </summary>
        public ApplicationState CurrentState { get; private set; }

        /// <summary>
        /// Polls ErrorOccured. It is created in InitializeErrorMonitor and set to null by
        /// DeinitializeErrorMonitor.
        /// </summary>
        protected System.Windows.Forms.Timer ErrorMonitor { get; set; }

        /// <summary>
        /// Cleared at the start of Start, set by the catch blocks of Start and Stop, and read by
        /// ErrorMonitor_Tick.
        /// </summary>
        protected bool ErrorOccured { get; set; }

        /// <summary>
        /// The one service instance that ServiceHost wraps. It is null before InitializeService and
        /// after DeinitializeService.
        /// </summary>
        protected FRServiceImpl Service { get; set; }

        protected ServiceHost ServiceHost { get; set; }


        #endregion

        #region Реализация деструкторов

        /// <summary>
        /// Runs the same teardown as Dispose, which logs exceptions rather than letting them
        /// escape.
        /// </summary>
        ~ServiceApplicationManager() { Dispose(); }

        #endregion

        #region Реализация событий

        /// <summary>
        /// The value is assigned before the event fires, so handlers that read CurrentState see the
        /// new state.
        /// </summary>
        protected void SetCurrentState(ApplicationState value) { CurrentState = value; RaiseStateChanged(); }

        #endregion

        #region Реализация делегатов

        protected void RaiseStateChanged()
        {
            // Copying the delegate to a local means a subscriber that unsubscribes between the
            // null check and the call cannot cause a NullReferenceException.
            EventHandler handler = StateChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Passed to the service as a handler in InitializeService, so emulator state changes reach
        /// this class's subscribers. The handler receives only the event args and no sender.
        /// </summary>
        protected void RaiseEmulatorStateChanged(BaseStateChangedEventArgs e)
        {
            StateChangedEventHandler Handler = EmulatorStateChanged;
            if (Handler != null) Handler(e);
        }

        #endregion

        #region Реализация методов

        #region Реализация методов IApplicationManager

        /// <summary>
        /// Запускает работу менеджера приложения
        /// </summary>
        public void Start()
        {
            try
            {
                // When CurrentState.Started() is true, Start does nothing, so a repeated call does
                // not rebuild running components.
                if (CurrentState.Started()) return;
                SetCurrentState(ApplicationState.Starting);
                ErrorOccured = false;
                // Each Deinitialize step skips null members, so this clears whatever an earlier
                // failed start left behind, such as a timer created before the service threw.
                DEINITIALIZE_ALL();
                INITIALIZE_ALL();
                SetCurrentState(ApplicationState.Started);
            }
            catch (Exception e)
            {
                // The state stays Starting at this point. If the timer was already created, its
                // tick later moves the state on. If the failure came before the timer existed,
                // nothing changes the state.
                Log.Error(e);
                ErrorOccured = true;
                // When the setting is on, the process is ended instead of waiting for the error
                // monitor.
                if (ApplicationSettings.Default.ApplicationModeServiceExitOnError) APPLICATION_EXIT();
            }
        }

        /// <summary>
        /// Останавливает работу менеджера приложения
        /// </summary>
        public void Stop()
        {
            try
            {
                // When CurrentState.Stopped() is true, Stop does nothing.
                if (CurrentState.Stopped()) return;
                SetCurrentState(ApplicationState.Stopping);
                DEINITIALIZE_ALL();
                SetCurrentState(ApplicationState.Stopped);
            }
            catch (Exception e)
            {
                // A failed Stop leaves the state at Stopping and raises the flag for the timer, if
                // one still exists.
                Log.Error(e);
                ErrorOccured = true;
            }
        }

        #endregion

        #region Реализация служебных методов

        /// <summary>
        /// Осуществляет ининциализацию всех компонентов приложения
        /// </summary>
        protected void INITIALIZE_ALL()
        {
            // The timer is started first so that a failure in the next two steps is still noticed.
            // The service must exist before the host, because the host is constructed around the
            // Service instance.
            InitializeErrorMonitor();
            InitializeService();
            InitializeServiceHost();
        }

        /// <summary>
        /// Осуществляет деининциализацию всех компонентов приложения
        /// </summary>
        protected void DEINITIALIZE_ALL()
        {
            // Reverse of INITIALIZE_ALL: the host is closed before the service it dispatches to is
            // disposed.
            DeinitializeServiceHost();
            DeinitializeService();
            DeinitializeErrorMonitor();
        }

        /// <summary>
        /// With a running message loop, Application.Exit lets the loop end normally; otherwise
        /// Environment.Exit ends the process at once with exit code 1.
        /// </summary>
        protected void APPLICATION_EXIT()
        {
            if (System.Windows.Forms.Application.MessageLoop) System.Windows.Forms.Application.Exit();
            else Environment.Exit(1);
        }

        protected void InitializeErrorMonitor()
        {
            // A Windows Forms timer raises Tick on the thread running the message loop. Stop and
            // the state change in the handler therefore run there, not on the thread that hit the
            // error. It never ticks without a message loop.
            ErrorMonitor = new System.Windows.Forms.Timer { Interval = 50 };
            ErrorMonitor.Tick += ErrorMonitor_Tick;
            ErrorMonitor.Start();
        }

        private void ErrorMonitor_Tick(object sender, EventArgs eventArgs)
        {
            // The timer is stopped first so no further tick re-enters while Stop runs. Stop sets
            // the state to Stopped, and the next line overrides it, so the final state is
            // ErrorOccured even if Stop itself failed.
            if (!ErrorOccured) return;
            ((System.Windows.Forms.Timer)sender).Stop();
            Stop();
            SetCurrentState(ApplicationState.ErrorOccured);
        }

        protected void DeinitializeErrorMonitor()
        {
            // Returning on null makes a repeated teardown a no-op. The Tick handler is detached
            // before Dispose so the disposed timer holds no reference back to this object.
            if (ErrorMonitor == null) return;
            ErrorMonitor.Stop();
            ErrorMonitor.Tick -= ErrorMonitor_Tick;
            ErrorMonitor.Dispose();
            ErrorMonitor = null;
        }

        protected void InitializeService()
        {
            // Every setting is converted here. Any exception from a GetByCode, Parse or Uri
            // conversion propagates to the catch block in Start.
            HardwareFootprintSourceType SelectedHardwareFootprintSourceType = HardwareFootprintSourceType.GetByCode(ApplicationSettings.Default.HardwareFootprintSourceType);
            BehaviourConfiguration Behaviour = new BehaviourConfiguration
            {
                Scheme = BehaviourScheme.GetByCode(ApplicationSettings.Default.BehaviourScheme),
                Settings = ApplicationSettings.Default.BehaviourSettings,
            };
            RoundingConfiguration Rounding = new RoundingConfiguration
            {
                RoundingTargets = RoundingTarget.Parse(ApplicationSettings.Default.RoundingTargets),
                RoundingMethod = RoundingMethod.GetByCode(ApplicationSettings.Default.RoundingMethod),
            };
            EmulatorType EmulatorType = EmulatorType.GetByCode(ApplicationSettings.Default.EmulatorType);
            Boolean PrintQRCodeAsString = ApplicationSettings.Default.PrintQRCodeAsString;
            Boolean PrintXReportToFile = ApplicationSettings.Default.PrintXReportToFile;
            Boolean PrintZReportToFile = ApplicationSettings.Default.PrintZReportToFile;
            PrintAddressType PrintAddressType = PrintAddressType.GetByCode(ApplicationSettings.Default.PrintAddressType);
            String DeviceAccessPassword = ApplicationSettings.Default.DeviceAccessPassword;

            // The printer driver settings string is parsed by a BasicParameterStringParser given
            // ';' and '=' as its separator characters.
            DeviceDriversConfiguration DriversConfiguration = new DeviceDriversConfiguration
            {
                Printer = PrinterDriverType.GetByCode(ApplicationSettings.Default.DevicePrinterDriverType),
                MoneyBox = MoneyBoxDriverType.GetByCode(ApplicationSettings.Default.DeviceMoneyBoxDriverType),
                PrinterSettings = new BasicParameterStringParser(false, ';', '=').Parse(ApplicationSettings.Default.DevicePrinterDriverSettings),
                AcceptMultilineText = ApplicationSettings.Default.AcceptMultilineText,
                SplitTextOnOverflow = ApplicationSettings.Default.SplitTextOnOverflow,
            };
            ProtocolConfiguration ProtocolConfiguration = new ProtocolConfiguration
            {
                PortName = ApplicationSettings.Default.DeviceCOMPortName,
                BaudRate = ApplicationSettings.Default.DeviceBaudRate,
                DtrEnable = ApplicationSettings.Default.DeviceDtrEnable,
                Timeout = ApplicationSettings.Default.DeviceReadTimeout,
                CommandTimeout = ApplicationSettings.Default.CommandTimeout,
            };
            // An empty proxy address, as judged by IsEmpty(), becomes null. A non-empty one, like
            // FSCServiceUrl, must be an absolute URI, or the Uri constructor throws.
            FiscalizationConfiguration FiscalizationConfiguration = new FiscalizationConfiguration
            {
                PaymentTypeNumbers = ApplicationSettings.Default.FiscalizationPaymentTypeNumbers,
                TicketRequestCreatorType = TicketRequestCreatorType.GetByCode(ApplicationSettings.Default.FiscalizationRequestCreator),
                TruncateLongItemName = ApplicationSettings.Default.FiscalizationTruncateLongItemName,
                ProxyCustomHttpAddress = ApplicationSettings.Default.FiscalizationProxyCustomHttpAddress.IsEmpty() ? null : new Uri(ApplicationSettings.Default.FiscalizationProxyCustomHttpAddress, UriKind.Absolute),
                ProxyType = ProxyType.GetByCode(ApplicationSettings.Default.FiscalizationProxyType),
                FSCServiceUrl = new Uri(ApplicationSettings.Default.FSCServiceUrl, UriKind.Absolute),
                SettingsSynchronizationTimeout = ApplicationSettings.Default.SettingsSynchronizationTimeout,
                SerialNumberType = SerialNumberType.GetByCode(ApplicationSettings.Default.SerialNumberType),
                AllowedRegisterOperationTimeout = ApplicationSettings.Default.AllowedRegisterOperationTimeout,
                AllowedXReportTimeout = ApplicationSettings.Default.AllowedXReportTimeout,
                DefaultMeasureUnitCode = ApplicationSettings.Default.DefaultMeasureUnitCode,
                ShouldParseTextBlock = ApplicationSettings.Default.ShouldParseTextBlock,
                AllowedCloseWorkSessionTimeout = ApplicationSettings.Default.AllowedCloseWorkSessionTimeout,
                PrintExciseStamp = ApplicationSettings.Default.PrintExciseStamp,
                PrintCustomerInfo = ApplicationSettings.Default.PrintCustomerInfo,
                BillContentMinWidth = ApplicationSettings.Default.BillContentMinWidth,
                BillContentMaxWidth = ApplicationSettings.Default.BillContentMaxWidth,
                DocumentNumberSource = DocumentNumberSource.GetByCode(ApplicationSettings.Default.DocumentNumberSource),
                ContinuousDocumentNumberParts = ContinuousDocumentNumberPart.Parse(ApplicationSettings.Default.ContinuousDocumentNumberParts),
                ContextCashierConfiguration = new ContextCashierConfiguration
                {
                    PermittedContextCashiers = ApplicationSettings.Default.FiscalizationPermittedContextCashiers,
                    DefaultContextCashier = ApplicationSettings.Default.FiscalizationDefaultContextCashier

                },
            };
            // The method group becomes the delegate that the service calls when the emulator state
            // changes.
            StateChangedEventHandler EmulatorStateChangedHandler = RaiseEmulatorStateChanged;
            // The four applyers are handed to the service in this list order.
            SettingsConfiguration SettingsConfiguration = new SettingsConfiguration
            {
                Applyers = new List<IRemoteSettingApplyer>
                {
                    new FSCUrlSettingApplyer(),
                    new SettingsSynchronizationTimeoutSettingApplyer(),
                    new OFDUrlSettingApplyer(),
                    new AllowedOfflinePeriodSettingApplyer(),
                }
            };
            QRCodeConfiguration QRCodeConfiguration = new QRCodeConfiguration
            {
                ECCLevel = QRCodeECCLevel.Parse(ApplicationSettings.Default.QRCodeECCLevel),
                Scale = QRCodeScale.Parse(ApplicationSettings.Default.QRCodeScale),
                GraphicAreaFillFactor = ApplicationSettings.Default.QRCodeGraphicAreaFillFactor
            };
            // DataParts is built only when marks are enabled and is null otherwise. The data
            // template comes from QRCodeMarkDataTemplate, with IfEmpty falling back to the default
            // template for the configured recipient code and message version.
            QRCodeMarkConfiguration QRCodeMarkConfiguration = new QRCodeMarkConfiguration
            {
                Enabled = ApplicationSettings.Default.QRCodeMarkEnabled,
                RecepientCode = ApplicationSettings.Default.QRCodeMarkRecipientCode,
                Template = ApplicationSettings.Default.QRCodeMarkTemplate,
                MessageVersion = ApplicationSettings.Default.QRCodeMarkMessageVersion,
                DataParts = !ApplicationSettings.Default.QRCodeMarkEnabled ? null : QRCodeMarkDataPart.Parse(ApplicationSettings.Default.QRCodeMarkDataTemplate.IfEmpty(QRCodeMarkDefaultDataTemplate.Get(ApplicationSettings.Default.QRCodeMarkRecipientCode, ApplicationSettings.Default.QRCodeMarkMessageVersion))),              
                ECCLevel = QRCodeECCLevel.Parse(ApplicationSettings.Default.QRCodeMarkECCLevel),
                Scale = QRCodeScale.Parse(ApplicationSettings.Default.QRCodeMarkScale),
                GraphicAreaFillFactor = ApplicationSettings.Default.QRCodeMarkGraphicAreaFillFactor,
            };
            // Arguments are positional and must stay in the constructor's order. The final
            // argument, DocumentLanguage, is passed straight from settings.
            Service = new FRServiceImpl(SelectedHardwareFootprintSourceType, Behaviour, Rounding, EmulatorType, PrintQRCodeAsString, PrintXReportToFile,
                PrintZReportToFile, PrintAddressType, DeviceAccessPassword, DriversConfiguration, ProtocolConfiguration,
                FiscalizationConfiguration, EmulatorStateChangedHandler, SettingsConfiguration, QRCodeConfiguration, QRCodeMarkConfiguration,
                ApplicationSettings.Default.DocumentLanguage);
            // The service is initialized before InitializeServiceHost runs, so the host does not
            // open on an uninitialized service. An exception here leaves Service set, and the next
            // DEINITIALIZE_ALL disposes it.
            Service.InitializeService();
        }

        protected void DeinitializeService()
        {
            // Skipping null lets this run before any service exists and when it is called again.
            if (Service != null)
            {
                Service.Dispose();
                Service = null;
            }
        }

        protected void InitializeServiceHost()
        {
            #region Adding base address for ServiceHost

            // The base address must be an absolute URI; a relative or malformed string makes the
            // Uri constructor throw UriFormatException.
            Uri ApplicationModeServiceBaseAddress = new Uri(ApplicationSettings.Default.ApplicationModeServiceAddress);
            // This constructor takes a service instance, so every request is handled by the same
            // Service object.
            ServiceHost = new ServiceHost(Service, ApplicationModeServiceBaseAddress);

            #endregion

            #region Adding endpoint

            AddServiceEndpoint(ServiceHost, ApplicationSettings.Default.ApplicationModeServiceBinding);

            #endregion

            #region Adding metadata behaviour

            // HTTP GET metadata publishing needs an HTTP base address when the host opens.
            ServiceMetadataBehavior Behavior = new ServiceMetadataBehavior { HttpGetEnabled = true };
            ServiceHost.Description.Behaviors.Add(Behavior);

            #endregion

            // Opening the host starts listening. An exception here reaches Start's catch block
            // with ServiceHost still assigned, and the next teardown closes or aborts it.
            ServiceHost.Open();
        }

        private void AddServiceEndpoint(ServiceHost serviceHost, String serviceBindingType)
        {
            // Only "BasicHttpBinding", compared ignoring case, selects the basic binding. Any
            // other value, including null or empty, falls through to WSHttpBinding.
            if ("BasicHttpBinding".Equals(serviceBindingType, StringComparison.OrdinalIgnoreCase)) AddBasicHttpBinding(serviceHost);
            else AddWSHttpBinding(serviceHost);
        }

        private void AddWSHttpBinding(ServiceHost serviceHost)
        {
            // The string content quota is raised to 65535 characters. The empty relative address
            // places the endpoint at the base address.
            serviceHost.AddServiceEndpoint(typeof(IFRService), new WSHttpBinding { ReaderQuotas = { MaxStringContentLength = 65535 } }, "");
        }

        private void AddBasicHttpBinding(ServiceHost serviceHost)
        {
            // Uses the same quota and empty relative address as the WSHttpBinding endpoint.
            serviceHost.AddServiceEndpoint(typeof(IFRService), new BasicHttpBinding { ReaderQuotas = { MaxStringContentLength = 65535 } }, "");
        }

        protected void DeinitializeServiceHost()
        {
            if (ServiceHost != null)
            {
                // A faulted host throws on Close, so it is aborted instead.
                if (ServiceHost.State == CommunicationState.Faulted) ServiceHost.Abort();
                else ServiceHost.Close();
                // Nulling the reference makes a later teardown skip the host.
                ServiceHost = null;
            }
        }

        #region Реализация методов IDisposable

        /// <summary>
        /// Высвобождает занятые объектом ресурсы
        /// </summary>
        public void Dispose()
        {
            // Exceptions are logged and not rethrown, so Dispose and the finalizer never throw
            // from teardown.
            try { DEINITIALIZE_ALL(); }
            catch (Exception e) { Log.Error(e); }
        }

        #endregion

        #endregion

        #endregion
    }
}
