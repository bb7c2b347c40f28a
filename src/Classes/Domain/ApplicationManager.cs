/*
 * Runs a device emulator on demand and reports its lifecycle. Start tears down anything left over,
 * then builds a polling timer, an emulator configuration read from ApplicationSettings.Default,
 * and the emulator, and starts it. Stop tears these down in reverse. Each state change is raised
 * through StateChanged, and emulator state notifications are passed on through
 * EmulatorStateChanged. Failures are never thrown to callers: they are logged and set
 * ErrorOccured, and a Windows Forms timer polling that flag stops the manager and moves it to the
 * ErrorOccured state.
 */
using System;
using System.Windows.Forms;
using com.aldalin.neofiscal.Commons.Helpers.Objects;
using com.aldalin.neofiscal.Commons.Logging;
using com.aldalin.neofiscal.Commons.ParameterStrings;
using com.aldalin.neofiscaldriver.ApplicationCommons.Application.States;
using com.aldalin.neofiscaldriver.DeviceDrivers.Protocol.Configurations;
using com.aldalin.neofiscaldriver.FRCore.Classes.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Emulators;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Emulators.Configurations;
using com.aldalin.neofiscaldriver.FRCore.Classes.Enums;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers.RemoteSettings;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings;

using StateChangedEventArgs = com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args.BaseStateChangedEventArgs;
using EmulatorStateChangedEventHandler = com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.StateChangedEventHandler;

using Timer = System.Windows.Forms.Timer;
using Shtrih = com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Domain
{
	/// <summary>
	/// Owns the timer, configuration and emulator it creates and releases all three in
	/// DEINITIALIZE_ALL.
	/// </summary>
	public class ApplicationManager : IApplicationManager, IDisposable
	{
		public event EventHandler StateChanged;
		public event EmulatorStateChangedEventHandler EmulatorStateChanged;
		
		/// <summary>
		/// Built in InitializeDeviceConfiguration and consumed by InitializeDeviceEmulator, so it
		/// must exist before the emulator is created.
		/// </summary>
		protected IDeviceEmulatorConfiguration 	DeviceEmulatorConfiguration		{ get; set; }
		protected DeviceEmulator 				DeviceEmulator					{ get; set; }
		public    ApplicationState              CurrentState					{ get; private set; }
		protected Timer 						ErrorMonitor					{ get; set; }
		/// <summary>
		/// Set by the catch blocks in Start and Stop and by the emulator's ErrorOccured event, and
		/// read by the timer tick; only Start clears it.
		/// </summary>
		protected bool 							ErrorOccured					{ get; set; }
       

		
		#region Initialization / Deinitialization
		
		public ApplicationManager()
		{
		}
		/// <summary>
		/// Delegates to Dispose, so teardown also runs if the object is collected without being
		/// disposed. Dispose logs exceptions instead of letting them escape the finalizer.
		/// </summary>
		~ApplicationManager()
		{
			Dispose ();
		}
		/// <summary>
		/// Assigns the state before raising StateChanged, so handlers that run synchronously read
		/// the new CurrentState.
		/// </summary>
		protected void SetCurrentState(ApplicationState value)
		{
			CurrentState = value;
    		RaiseStateChanged ();
		}
		protected void RaiseStateChanged()
		{
			// Copies the delegate to a local so the null check and the call use the same delegate,
			// even if a handler detaches in between.
			var stateChanged = StateChanged;
			if (stateChanged != null)
    			stateChanged (this, EventArgs.Empty);
		}
		/// <summary>
		/// Wrapped in a delegate in InitializeDeviceConfiguration and handed to the emulator
		/// configuration, so emulator notifications reach this manager's subscribers.
		/// </summary>
		protected void RaiseEmulatorStateChanged(StateChangedEventArgs e)
		{
			var emulatorStateChanged = EmulatorStateChanged;
			if(emulatorStateChanged != null)
				emulatorStateChanged (e);
		}
		#endregion
		
		#region Start/Stop
		
		public void Start()
		{
			try
			{
				// Returns early if the current state reports Started(), so Start does nothing when
				// the manager is already started.
				if(CurrentState.Started())
					return;
                
				SetCurrentState(ApplicationState.Starting);
			    	// Cleared before rebuilding so a flag left over from the previous run does not
			    	// trip the new timer on its first tick.
			    	ErrorOccured = false;
				// Releases anything left from an earlier run before creating new objects. If an
				// earlier Start threw partway, for example after the timer and configuration were
				// built but before the emulator was, those objects are disposed here.
				DEINITIALIZE_ALL();
				INITIALIZE_ALL();
				DeviceEmulator.Start();
				SetCurrentState(ApplicationState.Started);
			}
			catch(Exception x)
			{
				// The exception is swallowed and the state stays at Starting. The timer, if it was
				// already created, sees ErrorOccured within about one 50 ms tick and runs Stop.
				Log.Error(x);
				ErrorOccured = true;
			}
		}
		public void Stop()
		{
			try
			{
				// Returns early if the current state reports Stopped(), so a repeated Stop does
				// not raise its events a second time.
				if(CurrentState.Stopped())
					return;
				
				SetCurrentState(ApplicationState.Stopping);
				DEINITIALIZE_ALL();
				SetCurrentState(ApplicationState.Stopped);
			}
			catch(Exception x)
			{
				Log.Error(x);
				ErrorOccured = true;
			}
		}
		#endregion
		
		#region Initialize / Deinitialize all
		
		/// <summary>
		/// The timer is created first, so a failure in the later steps is still picked up by
		/// polling. The configuration comes before the emulator because CreateInstance takes it as
		/// input.
		/// </summary>
		protected void INITIALIZE_ALL()
		{
            InitializeErrorMonitor();
            InitializeDeviceConfiguration();
            InitializeDeviceEmulator();
		}
		/// <summary>
		/// Releases objects in the reverse order of INITIALIZE_ALL, so the emulator is stopped and
		/// disposed before the configuration it was built from. ApplicationSettings.Deinitialize
		/// also runs at the start of every Start, before InitializeDeviceConfiguration reads
		/// ApplicationSettings.Default again.
		/// </summary>
		protected void DEINITIALIZE_ALL()
		{
            DeinitializeDeviceEmulator();
            DeinitializeDeviceConfiguration();
            DeinitializeErrorMonitor();
            ApplicationSettings.Deinitialize();
		}
		#endregion
		
		#region ErrorMonitor
		
		protected void InitializeErrorMonitor()
		{
            // With a 50 ms interval, an error is acted on about one tick after the flag is set, as
            // long as the creating thread keeps pumping Windows messages.
            ErrorMonitor = new Timer()
                               {Interval = 50};
		    
			ErrorMonitor.Tick += ErrorMonitor_Tick;
			ErrorMonitor.Start ();
		}
		/// <summary>
		/// Worked path: the emulator raises ErrorOccured, the flag becomes true, and on the next
		/// tick this timer stops. Stop then moves the state through Stopping and Stopped and
		/// disposes this timer. Last, the state is overwritten with ErrorOccured, so Stopped is
		/// only passed through on the way.
		/// </summary>
		void ErrorMonitor_Tick(object sender, EventArgs eventArgs)
		{
			if(ErrorOccured)
			{
				((Timer)sender).Stop ();
				Stop ();
				SetCurrentState(ApplicationState.ErrorOccured);
			}
		}
		/// <summary>
		/// Stops the timer and detaches the handler before disposing it, so no tick can run against
		/// the disposed timer. The null check lets this run safely when the timer was never
		/// created.
		/// </summary>
		protected void DeinitializeErrorMonitor()
		{
			if(ErrorMonitor != null)
			{
				ErrorMonitor.Stop();
				ErrorMonitor.Tick -= ErrorMonitor_Tick;
				ErrorMonitor.Dispose();
				ErrorMonitor = null;
			}
		}
		#endregion
		
		#region DeviceConfiguration
		
		/// <summary>
		/// Each setting is read from ApplicationSettings.Default and turned into a typed value
		/// through the GetByCode or Parse helpers of its type, then grouped into the
		/// sub-configurations passed to StandartEmulatorConfiguration. Any exception thrown here
		/// reaches the catch in Start.
		/// </summary>
		protected void InitializeDeviceConfiguration()
		{
		    var hardwareFootprintSourceType = HardwareFootprintSourceType.GetByCode(ApplicationSettings.Default.HardwareFootprintSourceType);
		    var behaviourConfiguration = new Shtrih.Configurations.BehaviourConfiguration()
                                             {Scheme = Shtrih.Enums.BehaviourScheme.GetByCode(ApplicationSettings.Default.BehaviourScheme),
                                                 Settings = ApplicationSettings.Default.BehaviourSettings};
            var roundingConfiguration = new Shtrih.Configurations.RoundingConfiguration()
                                            {RoundingTargets = Shtrih.Enums.RoundingTarget.Parse(ApplicationSettings.Default.RoundingTargets),
                                                RoundingMethod = Shtrih.Enums.RoundingMethod.GetByCode(ApplicationSettings.Default.RoundingMethod)};
		    var emulatorType = EmulatorType.GetByCode(ApplicationSettings.Default.EmulatorType);
            bool printQRCodeAsString = ApplicationSettings.Default.PrintQRCodeAsString;
            bool printXReportToFile = ApplicationSettings.Default.PrintXReportToFile;
            bool printZReportToFile = ApplicationSettings.Default.PrintZReportToFile;
            var printAddressType = PrintAddressType.GetByCode(ApplicationSettings.Default.PrintAddressType);
            string deviceAccessPassword = ApplicationSettings.Default.DeviceAccessPassword;
            var deviceDriversConfiguration = new DeviceDrivers.Drivers.Configuration.DeviceDriversConfiguration()
                                                 {Printer = DeviceDrivers.Enums.Drivers.PrinterDriverType.GetByCode(ApplicationSettings.Default.DevicePrinterDriverType),
                                                     MoneyBox = DeviceDrivers.Enums.Drivers.MoneyBoxDriverType.GetByCode(ApplicationSettings.Default.DeviceMoneyBoxDriverType),
                                                     PrinterSettings = new BasicParameterStringParser(false, ';', '=').Parse(ApplicationSettings.Default.DevicePrinterDriverSettings),
                                                     AcceptMultilineText = ApplicationSettings.Default.AcceptMultilineText,
                                                 SplitTextOnOverflow = ApplicationSettings.Default.SplitTextOnOverflow};
		    var protocolConfiguration = new ProtocolConfiguration()
                                            {PortName = ApplicationSettings.Default.DeviceCOMPortName,
                                                BaudRate = ApplicationSettings.Default.DeviceBaudRate,
                                                DtrEnable = ApplicationSettings.Default.DeviceDtrEnable,
                                                Timeout = ApplicationSettings.Default.DeviceReadTimeout,
                                                CommandTimeout = ApplicationSettings.Default.CommandTimeout};
		    var fiscalizationConfiguration = new FiscalizationConfiguration()
                                                    {PaymentTypeNumbers = ApplicationSettings.Default.FiscalizationPaymentTypeNumbers,
                                                        TicketRequestCreatorType = Shtrih.Enums.TicketRequestCreatorType.GetByCode(ApplicationSettings.Default.FiscalizationRequestCreator),
                                                        TruncateLongItemName = ApplicationSettings.Default.FiscalizationTruncateLongItemName,
                                                        AllowedRegisterOperationTimeout = ApplicationSettings.Default.AllowedRegisterOperationTimeout,
                                                        AllowedXReportTimeout = ApplicationSettings.Default.AllowedXReportTimeout,
                                                        AllowedCloseWorkSessionTimeout = ApplicationSettings.Default.AllowedCloseWorkSessionTimeout};
		    // An empty address gives null. Any other value must be an absolute URI, or new Uri
		    // throws a UriFormatException. That exception ends Start in its catch, and the timer,
		    // which already exists, then stops the manager.
		    fiscalizationConfiguration.ProxyCustomHttpAddress = ApplicationSettings.Default.FiscalizationProxyCustomHttpAddress.IsEmpty() ? null : new Uri(ApplicationSettings.Default.FiscalizationProxyCustomHttpAddress, UriKind.Absolute);
		    fiscalizationConfiguration.ProxyType = ProxyType.GetByCode(ApplicationSettings.Default.FiscalizationProxyType);
		    fiscalizationConfiguration.DocumentNumberSource = Shtrih.Enums.DocumentNumberSource.GetByCode(ApplicationSettings.Default.DocumentNumberSource);
		    fiscalizationConfiguration.ContinuousDocumentNumberParts = Shtrih.Enums.ContinuousDocumentNumberPart.Parse(ApplicationSettings.Default.ContinuousDocumentNumberParts);
		    // Follows the same rule as the proxy address: empty gives null, and anything else must
		    // parse as an absolute URI.
		    fiscalizationConfiguration.FSCServiceUrl = ApplicationSettings.Default.FSCServiceUrl.IsEmpty() ? null : new Uri(ApplicationSettings.Default.FSCServiceUrl, UriKind.Absolute);
		    fiscalizationConfiguration.SettingsSynchronizationTimeout = ApplicationSettings.Default.SettingsSynchronizationTimeout;
		    fiscalizationConfiguration.SerialNumberType = SerialNumberType.GetByCode(ApplicationSettings.Default.SerialNumberType);
		    fiscalizationConfiguration.DefaultMeasureUnitCode = ApplicationSettings.Default.DefaultMeasureUnitCode;
		    fiscalizationConfiguration.ShouldParseTextBlock = ApplicationSettings.Default.ShouldParseTextBlock;
		    fiscalizationConfiguration.PrintExciseStamp = ApplicationSettings.Default.PrintExciseStamp;
		    fiscalizationConfiguration.PrintCustomerInfo = ApplicationSettings.Default.PrintCustomerInfo;
		    fiscalizationConfiguration.BillContentMinWidth = ApplicationSettings.Default.BillContentMinWidth;
		    fiscalizationConfiguration.BillContentMaxWidth = ApplicationSettings.Default.BillContentMaxWidth;
		    fiscalizationConfiguration.ContextCashierConfiguration = new ContextCashierConfiguration()
                                                                         {PermittedContextCashiers = ApplicationSettings.Default.FiscalizationPermittedContextCashiers,
                                                                             DefaultContextCashier = ApplicationSettings.Default.FiscalizationDefaultContextCashier};
		    // Routes emulator state events into RaiseEmulatorStateChanged, and from there to this
		    // manager's EmulatorStateChanged subscribers.
		    var emulatorStateChanged = new EmulatorStateChangedEventHandler(RaiseEmulatorStateChanged);
		    // Supplies four remote setting applyers, one each for the FSC URL, the synchronization
		    // timeout, the OFD URL and the allowed offline period.
		    var settingsConfiguration = new SettingsConfiguration()
                                            {Applyers = new System.Collections.Generic.List<IRemoteSettingApplyer>(){
				                                                                                                         new FSCUrlSettingApplyer(),
                                                                                                                         new SettingsSynchronizationTimeoutSettingApplyer(),
                                                                                                                         new OFDUrlSettingApplyer(),
                                                                                                                         new AllowedOfflinePeriodSettingApplyer()
			    }};
		    var qrCodeConfiguration = new Shtrih.Helpers.DataExtractors.Configuration.QRCodeConfiguration()
                                          {ECCLevel = DeviceDrivers.Enums.QRCodeECCLevel.Parse(ApplicationSettings.Default.QRCodeECCLevel),
                                              Scale = DeviceDrivers.Enums.QRCodeScale.Parse(ApplicationSettings.Default.QRCodeScale),
                                              GraphicAreaFillFactor = ApplicationSettings.Default.QRCodeGraphicAreaFillFactor};
		    // DataParts is filled only when QR code marks are enabled, and is null otherwise. It
		    // is parsed from the configured data template or, when that template is empty, from
		    // QRCodeMarkDefaultDataTemplate.Get for the recipient code and message version.
		    var qrCodeMarkConfiguration = new Shtrih.Helpers.DataExtractors.Configuration.QRCodeMarkConfiguration()
                                                  {
                                                      Enabled = ApplicationSettings.Default.QRCodeMarkEnabled,
                                                      RecepientCode = ApplicationSettings.Default.QRCodeMarkRecipientCode,
                                                      Template = ApplicationSettings.Default.QRCodeMarkTemplate,
		                                              MessageVersion = ApplicationSettings.Default.QRCodeMarkMessageVersion,
                                                      DataParts = ApplicationSettings.Default.QRCodeMarkEnabled ?
                                                                  Shtrih.Enums.QRCodeMarkDataPart.Parse(ApplicationSettings.Default.QRCodeMarkDataTemplate.IfEmpty(Shtrih.Enums.QRCodeMarkDefaultDataTemplate.Get(ApplicationSettings.Default.QRCodeMarkRecipientCode, ApplicationSettings.Default.QRCodeMarkMessageVersion)))
		                                                              : null};
		    // The mark QR code takes its own ECC level, scale and fill factor from the QRCodeMark
		    // settings, separate from the plain QR code configuration above.
		    qrCodeMarkConfiguration.ECCLevel = DeviceDrivers.Enums.QRCodeECCLevel.Parse(ApplicationSettings.Default.QRCodeMarkECCLevel);
		    qrCodeMarkConfiguration.Scale = DeviceDrivers.Enums.QRCodeScale.Parse(ApplicationSettings.Default.QRCodeMarkScale);
		    qrCodeMarkConfiguration.GraphicAreaFillFactor = ApplicationSettings.Default.QRCodeMarkGraphicAreaFillFactor;
		    
       			// The Host port, baud rate and timeout settings are set on the emulator
       			// configuration itself. The Device port settings went into protocolConfiguration
       			// instead.
       			DeviceEmulatorConfiguration = new StandartEmulatorConfiguration(hardwareFootprintSourceType,
                                                                                behaviourConfiguration,
                                                                                roundingConfiguration,
                                                                                emulatorType,
                                                                                printQRCodeAsString,
                                                                                printXReportToFile,
                                                                                printZReportToFile,
                                                                                printAddressType,
                                                                                deviceAccessPassword,
                                                                                deviceDriversConfiguration,
                                                                                protocolConfiguration,
                                                                                fiscalizationConfiguration,
                                                                                emulatorStateChanged,
                                                                                settingsConfiguration,
                                                                                qrCodeConfiguration,
                                                                                qrCodeMarkConfiguration,
                                                                                ApplicationSettings.Default.DocumentLanguage)
                                                  {
                                                      PortName = ApplicationSettings.Default.HostCOMPortName,
                                                      BaudRate = ApplicationSettings.Default.HostBaudRate,
                                                      Timeout = ApplicationSettings.Default.HostReadTimeout
                                                  };
			// Must run before InitializeDeviceEmulator, which builds the emulator from this
			// configuration.
			DeviceEmulatorConfiguration.Initialize();
		}
		protected void DeinitializeDeviceConfiguration()
		{
			if(DeviceEmulatorConfiguration != null)
			{
				((IDisposable)DeviceEmulatorConfiguration).Dispose();
				DeviceEmulatorConfiguration = null;
			}
		}
		#endregion
		
		#region DeviceEmulator
		
		protected void InitializeDeviceEmulator()
		{
			// The emulator's ErrorOccured event is detached in DeinitializeDeviceEmulator, so the
			// handler does not outlive the instance.
			DeviceEmulator = DeviceEmulator.CreateInstance(DeviceEmulatorConfiguration);
			DeviceEmulator.ErrorOccured += DeviceEmulator_ErrorOccured;
		}
		/// <summary>
		/// Only sets the flag. The actual Stop and the change to the error state happen on the next
		/// timer tick, not inside the emulator's event.
		/// </summary>
		void DeviceEmulator_ErrorOccured(object sender, EventArgs eventArgs)
		{
			ErrorOccured = true;
		}
		protected void DeinitializeDeviceEmulator()
		{
			if(DeviceEmulator != null)
			{
                // The emulator is stopped first, then its handler is detached, then it is
                // disposed. The field is set to null so a second teardown, such as Dispose after
                // Stop, does nothing.
                DeviceEmulator.Stop();
				DeviceEmulator.ErrorOccured -= DeviceEmulator_ErrorOccured;
				DeviceEmulator.Dispose();
                DeviceEmulator = null;
			}
		}
		#endregion
		
		#region IDisposable implementation
		
		/// <summary>
		/// Exceptions are logged and swallowed, so calling Dispose, including from the finalizer,
		/// never throws. Because each deinitialize step checks for null, Dispose after Stop only
		/// calls ApplicationSettings.Deinitialize again.
		/// </summary>
		public void Dispose()
		{
            try
            {
                DEINITIALIZE_ALL();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
		}
		#endregion
	}
}
