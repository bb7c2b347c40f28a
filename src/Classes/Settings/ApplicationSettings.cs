/*
 * Exposes the driver's application configuration as typed properties over a key-value store kept
 * by the base settings class. The constructor registers one description per key. Each description
 * gives the value type, an optional validator type, an optional default and, for some keys, an
 * alternative description with a converter. Each property getter reads its key through GetValue
 * and casts the result, and each setter writes the same key through SetValue. A lazily created
 * shared instance is bound to the executable's configuration file. Save flushes that instance and
 * refreshes the appSettings section, and Deinitialize drops the instance so that the next access
 * loads it again.
 */
using System;
using System.Configuration;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Descriptions;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Enums;
using com.aldalin.neofiscaldriver.FRCore.Classes.Enums;
using com.aldalin.neofiscal.Commons.Helpers.Collections.Generic;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Enums;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators;
using com.aldalin.neofiscaldriver.DeviceDrivers.Enums;
using com.aldalin.neofiscaldriver.DeviceDrivers.Enums.Drivers;
using FRCoreEnums = com.aldalin.neofiscaldriver.FRCore.Classes.Enums;
using DriverEnums = com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Enums;
using DeviceEnums = com.aldalin.neofiscaldriver.DeviceDrivers.Enums;
using ShtrihEnums = com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Enums;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings {
    /// <summary>
    /// Each property pairs a getter and a setter on one key string that matches a key registered in
    /// the constructor. The type declared there is the type the getter casts to, so a key's string
    /// and its value type must stay the same in all three places.
    /// </summary>
    public class ApplicationSettings : AbstractApplicationSettings {
        /// <summary>
        /// Shared instance behind Default. It is null before the first Default access and again
        /// after Deinitialize.
        /// </summary>
        protected static ApplicationSettings default_instance;

        /// <summary>
        /// Code for the hardware footprint source. It is checked by
        /// HardwareFootprintSourceTypeValidator and defaults to the Code of
        /// FRCoreEnums.HardwareFootprintSourceType.DEFAULT.
        /// </summary>
        public string HardwareFootprintSourceType {
            get {
                return (string) this.GetValue("HardwareFootprintSourceType");
            }
            set {
                this.SetValue("HardwareFootprintSourceType", value);
            }
        }

        /// <summary>
        /// Application mode code, checked by ApplicationModeValidator, with
        /// DriverEnums.ApplicationMode.DEFAULT.Code as its default. The three service properties
        /// below use this key as their dotted prefix.
        /// </summary>
        public string ApplicationMode {
            get {
                return (string) this.GetValue("Application.Mode");
            }
            set {
                this.SetValue("Application.Mode", value);
            }
        }

        /// <summary>
        /// Service address, checked by UrlValidator, with a local address as the default registered
        /// in the constructor.
        /// </summary>
        public string ApplicationModeServiceAddress {
            get {
                return (string) this.GetValue("Application.Mode.Service.Address");
            }
            set {
                this.SetValue("Application.Mode.Service.Address", value);
            }
        }

        /// <summary>
        /// The only Application.Mode key registered with neither a validator nor a default.
        /// </summary>
        public string ApplicationModeServiceBinding {
            get {
                return (string) this.GetValue("Application.Mode.Service.Binding");
            }
            set {
                this.SetValue("Application.Mode.Service.Binding", value);
            }
        }

        /// <summary>
        /// Boolean getters unbox the stored object, so the value must be a boxed Boolean, and any
        /// other type makes the cast throw. This one defaults to true.
        /// </summary>
        public Boolean ApplicationModeServiceExitOnError {
            get {
                return (Boolean) this.GetValue("Application.Mode.Service.ExitOnError");
            }
            set {
                this.SetValue("Application.Mode.Service.ExitOnError", value);
            }
        }

        /// <summary>
        /// Server certificate validation method code, with no validator and
        /// ServerCertificateValidationMethod.DEFAULT.Code as its default. The key text here must
        /// match the constructor character for character.
        /// </summary>
        public string ApplicationServerCertificateValidationMethod {
            get {
                return (string) this.GetValue("Application.Server.Certifiacte.Validation");
            }
            set {
                this.SetValue("Application.Server.Certifiacte.Validation", value);
            }
        }

        /// <summary>
        /// Master mouse-events flag, default false. The click and double-click flags below default
        /// to true, and nothing in this class ties them to this flag.
        /// </summary>
        public Boolean NotifyIconMouseEvents {
            get {
                return (Boolean) this.GetValue("NotifyIcon.MouseEvents.Enabled");
            }
            set {
                this.SetValue("NotifyIcon.MouseEvents.Enabled", value);
            }
        }

        public Boolean NotifyIconMouseClick {
            get {
                return (Boolean) this.GetValue("NotifyIcon.MouseEvents.ClickEnabled");
            }
            set {
                this.SetValue("NotifyIcon.MouseEvents.ClickEnabled", value);
            }
        }

        public Boolean NotifyIconMouseDoubleClick {
            get {
                return (Boolean) this.GetValue("NotifyIcon.MouseEvents.DoubleClickEnabled");
            }
            set {
                this.SetValue("NotifyIcon.MouseEvents.DoubleClickEnabled", value);
            }
        }

        /// <summary>
        /// Emulator type code, checked by EmulatorTypeValidator. The default is the Code of
        /// FRCoreEnums.EmulatorType.SHTRIH_FR_F_KZ.
        /// </summary>
        public string EmulatorType {
            get {
                return (string) this.GetValue("EmulatorType");
            }
            set {
                this.SetValue("EmulatorType", value);
            }
        }

        /// <summary>
        /// Host port name, checked by COMPortNameValidator. Its registered default is the literal
        /// text "[UNDEFINED]", not null or an empty string, and the device port uses the same
        /// default.
        /// </summary>
        public string HostCOMPortName {
            get {
                return (string) this.GetValue("HostConfiguration.COMPortName");
            }
            set {
                this.SetValue("HostConfiguration.COMPortName", value);
            }
        }

        /// <summary>
        /// Host and device baud rates both default to 115200 and share BaudRateValueValidator. The
        /// Int32 cast needs a boxed int in the store.
        /// </summary>
        public Int32 HostBaudRate {
            get {
                return (Int32) this.GetValue("HostConfiguration.BaudRate");
            }
            set {
                this.SetValue("HostConfiguration.BaudRate", value);
            }
        }

        /// <summary>
        /// Both read timeouts default to 100 and the command timeout to 500, all checked by
        /// TimeoutValueValidator. None of these keys names a unit, unlike the .Milliseconds keys
        /// further down.
        /// </summary>
        public Int32 HostReadTimeout {
            get {
                return (Int32) this.GetValue("HostConfiguration.ReadTimeout");
            }
            set {
                this.SetValue("HostConfiguration.ReadTimeout", value);
            }
        }

        public string DeviceCOMPortName {
            get {
                return (string) this.GetValue("DeviceConfiguration.COMPortName");
            }
            set {
                this.SetValue("DeviceConfiguration.COMPortName", value);
            }
        }

        public Int32 DeviceBaudRate {
            get {
                return (Int32) this.GetValue("DeviceConfiguration.BaudRate");
            }
            set {
                this.SetValue("DeviceConfiguration.BaudRate", value);
            }
        }

        /// <summary>
        /// DTR flag for the device port, default false, with no validator.
        /// </summary>
        public Boolean DeviceDtrEnable {
            get {
                return (Boolean) this.GetValue("DeviceConfiguration.DtrEnable");
            }
            set {
                this.SetValue("DeviceConfiguration.DtrEnable", value);
            }
        }

        public Int32 DeviceReadTimeout {
            get {
                return (Int32) this.GetValue("DeviceConfiguration.ReadTimeout");
            }
            set {
                this.SetValue("DeviceConfiguration.ReadTimeout", value);
            }
        }

        /// <summary>
        /// Access password, stored as a string with a string default and no validator, so any text
        /// is accepted.
        /// </summary>
        public string DeviceAccessPassword {
            get {
                return (string) this.GetValue("DeviceConfiguration.AccessPassword");
            }
            set {
                this.SetValue("DeviceConfiguration.AccessPassword", value);
            }
        }

        /// <summary>
        /// The property name drops the DeviceConfiguration prefix that its key carries.
        /// </summary>
        public Int32 CommandTimeout {
            get {
                return (Int32) this.GetValue("DeviceConfiguration.CommandTimeout");
            }
            set {
                this.SetValue("DeviceConfiguration.CommandTimeout", value);
            }
        }

        /// <summary>
        /// Of the five output flags from here down to SplitTextOnOverflow, the QR-as-string, X
        /// report and Z report flags default to false, and the multiline and split-on-overflow
        /// flags default to true.
        /// </summary>
        public Boolean PrintQRCodeAsString {
            get {
                return (Boolean) this.GetValue("DeviceConfiguration.PrintQRCodeAsString");
            }
            set {
                this.SetValue("DeviceConfiguration.PrintQRCodeAsString", value);
            }
        }

        public Boolean PrintXReportToFile {
            get {
                return (Boolean) this.GetValue("DeviceConfiguration.PrintXReportToFile");
            }
            set {
                this.SetValue("DeviceConfiguration.PrintXReportToFile", value);
            }
        }

        public Boolean PrintZReportToFile {
            get {
                return (Boolean) this.GetValue("DeviceConfiguration.PrintZReportToFile");
            }
            set {
                this.SetValue("DeviceConfiguration.PrintZReportToFile", value);
            }
        }

        /// <summary>
        /// Address print mode, default FRCoreEnums.PrintAddressType.SHORT.Code, with no validator.
        /// </summary>
        public string PrintAddressType {
            get {
                return (string) this.GetValue("DeviceConfiguration.PrintAddressType");
            }
            set {
                this.SetValue("DeviceConfiguration.PrintAddressType", value);
            }
        }

        public Boolean AcceptMultilineText {
            get {
                return (Boolean) this.GetValue("DeviceConfiguration.AcceptMultilineText");
            }
            set {
                this.SetValue("DeviceConfiguration.AcceptMultilineText", value);
            }
        }

        public Boolean SplitTextOnOverflow {
            get {
                return (Boolean) this.GetValue("DeviceConfiguration.SplitTextOnOverflow");
            }
            set {
                this.SetValue("DeviceConfiguration.SplitTextOnOverflow", value);
            }
        }

        /// <summary>
        /// Printer driver type code, checked by PrinterDriverTypeValidator, with
        /// PrinterDriverType.DEFAULT.Code as its default. The money box type below follows the same
        /// pattern with MoneyBoxDriverType and its own validator.
        /// </summary>
        public string DevicePrinterDriverType {
            get {
                return (string) this.GetValue("DeviceConfiguration.Drivers.PrinterType");
            }
            set {
                this.SetValue("DeviceConfiguration.Drivers.PrinterType", value);
            }
        }

        public string DeviceMoneyBoxDriverType {
            get {
                return (string) this.GetValue("DeviceConfiguration.Drivers.MoneyBoxType");
            }
            set {
                this.SetValue("DeviceConfiguration.Drivers.MoneyBoxType", value);
            }
        }

        /// <summary>
        /// Free-form printer driver settings text. The registered default is String.Empty and there
        /// is no validator.
        /// </summary>
        public string DevicePrinterDriverSettings {
            get {
                return (string) this.GetValue("DeviceConfiguration.Drivers.Printer.Settings");
            }
            set {
                this.SetValue("DeviceConfiguration.Drivers.Printer.Settings", value);
            }
        }

        /// <summary>
        /// Behaviour scheme, checked by BehaviourSchemeValidator, with the literal default
        /// "DEFAULT". BehaviourSettings below pairs with it and defaults to String.Empty.
        /// </summary>
        public string BehaviourScheme {
            get {
                return (string) this.GetValue("DeviceConfiguration.BehaviourScheme");
            }
            set {
                this.SetValue("DeviceConfiguration.BehaviourScheme", value);
            }
        }

        public string BehaviourSettings {
            get {
                return (string) this.GetValue("DeviceConfiguration.BehaviourSettings");
            }
            set {
                this.SetValue("DeviceConfiguration.BehaviourSettings", value);
            }
        }

        /// <summary>
        /// The rounding targets and rounding method are registered with validators but without a
        /// DEFAULT, unlike most keys in this class.
        /// </summary>
        public string RoundingTargets {
            get {
                return (string) this.GetValue("DeviceConfiguration.Rounding.Targets");
            }
            set {
                this.SetValue("DeviceConfiguration.Rounding.Targets", value);
            }
        }

        public string RoundingMethod {
            get {
                return (string) this.GetValue("DeviceConfiguration.Rounding.Method");
            }
            set {
                this.SetValue("DeviceConfiguration.Rounding.Method", value);
            }
        }

        /// <summary>
        /// The receipt QR code and the QRCodeMark group each have their own ECC level (default
        /// QRCodeECCLevel.Q.Code), scale (default QRCodeScale.Auto.Code) and fill factor. Changing
        /// one group leaves the other as it is.
        /// </summary>
        public string QRCodeECCLevel {
            get {
                return (string) this.GetValue("DeviceConfiguration.QRCode.ECCLevel");
            }
            set {
                this.SetValue("DeviceConfiguration.QRCode.ECCLevel", value);
            }
        }

        public string QRCodeScale {
            get {
                return (string) this.GetValue("DeviceConfiguration.QRCode.Scale");
            }
            set {
                this.SetValue("DeviceConfiguration.QRCode.Scale", value);
            }
        }

        /// <summary>
        /// The Single getter unboxes a float. It is registered through FLOAT_SETTING_DESCRIPTION
        /// with GraphicAreaFillFactorValidator and a default of 0.7f, the same as the QRCodeMark
        /// fill factor.
        /// </summary>
        public Single QRCodeGraphicAreaFillFactor {
            get {
                return (Single) this.GetValue("DeviceConfiguration.QRCode.GraphicAreaFillFactor");
            }
            set {
                this.SetValue("DeviceConfiguration.QRCode.GraphicAreaFillFactor", value);
            }
        }

        /// <summary>
        /// On/off switch for the QRCodeMark group, default false.
        /// </summary>
        public Boolean QRCodeMarkEnabled {
            get {
                return (Boolean) this.GetValue("DeviceConfiguration.QRCodeMark.Enabled");
            }
            set {
                this.SetValue("DeviceConfiguration.QRCodeMark.Enabled", value);
            }
        }

        /// <summary>
        /// Recipient code, checked by RecipientCodeValidator and given a fixed string default.
        /// </summary>
        public string QRCodeMarkRecipientCode {
            get {
                return (string) this.GetValue("DeviceConfiguration.QRCodeMark.RecipientCode");
            }
            set {
                this.SetValue("DeviceConfiguration.QRCodeMark.RecipientCode", value);
            }
        }

        /// <summary>
        /// Message version text, default "0.1", with no validator.
        /// </summary>
        public string QRCodeMarkMessageVersion {
            get {
                return (string) this.GetValue("DeviceConfiguration.QRCodeMark.MessageVersion");
            }
            set {
                this.SetValue("DeviceConfiguration.QRCodeMark.MessageVersion", value);
            }
        }

        /// <summary>
        /// The constructor builds this default by joining the Placeholder strings of LINE,
        /// QR_CODE_MARK and LINE with an empty separator, so the three placeholders end up next to
        /// each other in one string.
        /// </summary>
        public string QRCodeMarkTemplate {
            get {
                return (string) this.GetValue("DeviceConfiguration.QRCodeMark.Template");
            }
            set {
                this.SetValue("DeviceConfiguration.QRCodeMark.Template", value);
            }
        }

        /// <summary>
        /// The data template defaults to String.Empty and has no validator.
        /// </summary>
        public string QRCodeMarkDataTemplate {
            get {
                return (string) this.GetValue("DeviceConfiguration.QRCodeMark.DataTemplate");
            }
            set {
                this.SetValue("DeviceConfiguration.QRCodeMark.DataTemplate", value);
            }
        }

        public string QRCodeMarkECCLevel {
            get {
                return (string) this.GetValue("DeviceConfiguration.QRCodeMark.ECCLevel");
            }
            set {
                this.SetValue("DeviceConfiguration.QRCodeMark.ECCLevel", value);
            }
        }

        public string QRCodeMarkScale {
            get {
                return (string) this.GetValue("DeviceConfiguration.QRCodeMark.Scale");
            }
            set {
                this.SetValue("DeviceConfiguration.QRCodeMark.Scale", value);
            }
        }

        public Single QRCodeMarkGraphicAreaFillFactor {
            get {
                return (Single) this.GetValue("DeviceConfiguration.QRCodeMark.GraphicAreaFillFactor");
            }
            set {
                this.SetValue("DeviceConfiguration.QRCodeMark.GraphicAreaFillFactor", value);
            }
        }

        /// <summary>
        /// Permitted cashiers, default "[UNDEFINED]". The constructor attaches an alternative
        /// description under FiscalizationConfiguration.Cashier.IDConfiguration, with its own
        /// validator and the same default, and passes null as the converter.
        /// </summary>
        public string FiscalizationPermittedContextCashiers {
            get {
                return (string) this.GetValue("FiscalizationConfiguration.PermittedContextCashiers");
            }
            set {
                this.SetValue("FiscalizationConfiguration.PermittedContextCashiers", value);
            }
        }

        /// <summary>
        /// Default cashier. It is paired the same way with
        /// FiscalizationConfiguration.Cashier.DefaultID and CashierDefaultIDValidator, with a null
        /// converter.
        /// </summary>
        public string FiscalizationDefaultContextCashier {
            get {
                return (string) this.GetValue("FiscalizationConfiguration.DefaultContextCashier");
            }
            set {
                this.SetValue("FiscalizationConfiguration.DefaultContextCashier", value);
            }
        }

        /// <summary>
        /// Custom HTTP proxy address, checked by UrlValidator and registered without a default. The
        /// proxy type below defaults to ProxyType.NONE.Code and has no validator.
        /// </summary>
        public string FiscalizationProxyCustomHttpAddress {
            get {
                return (string) this.GetValue("FiscalizationConfiguration.Proxy.Custom.Http.Address");
            }
            set {
                this.SetValue("FiscalizationConfiguration.Proxy.Custom.Http.Address", value);
            }
        }

        public string FiscalizationProxyType {
            get {
                return (string) this.GetValue("FiscalizationConfiguration.Proxy.Type");
            }
            set {
                this.SetValue("FiscalizationConfiguration.Proxy.Type", value);
            }
        }

        /// <summary>
        /// The key states milliseconds. The defaults are 2000 here, 5000 for the X report and 9000
        /// for closing the work session, that is 2, 5 and 9 seconds. None of the three has a
        /// validator.
        /// </summary>
        public Int32 AllowedRegisterOperationTimeout {
            get {
                return (Int32) this.GetValue("FiscalizationConfiguration.AllowedRegisterOperationTimeout.Milliseconds");
            }
            set {
                this.SetValue("FiscalizationConfiguration.AllowedRegisterOperationTimeout.Milliseconds", value);
            }
        }

        public Int32 AllowedXReportTimeout {
            get {
                return (Int32) this.GetValue("FiscalizationConfiguration.AllowedXReportTimeout.Milliseconds");
            }
            set {
                this.SetValue("FiscalizationConfiguration.AllowedXReportTimeout.Milliseconds", value);
            }
        }

        public Int32 AllowedCloseWorkSessionTimeout {
            get {
                return (Int32) this.GetValue("FiscalizationConfiguration.AllowedCloseWorkSessionTimeout.Milliseconds");
            }
            set {
                this.SetValue("FiscalizationConfiguration.AllowedCloseWorkSessionTimeout.Milliseconds", value);
            }
        }

        /// <summary>
        /// Array setting, cast to Int32[] on read. It is registered with ";" as the first
        /// PARAMETERS argument and a default of {2, 3}. Its same-key synonym and converter are
        /// described at the constructor.
        /// </summary>
        public Int32[] FiscalizationPaymentTypeNumbers {
            get {
                return (Int32[]) this.GetValue("FiscalizationConfiguration.PaymentTypeNumbers");
            }
            set {
                this.SetValue("FiscalizationConfiguration.PaymentTypeNumbers", value);
            }
        }

        /// <summary>
        /// Ticket request creator code, checked by TicketRequestCreatorValidator, default
        /// TicketRequestCreatorType.PRIMARY.Code.
        /// </summary>
        public string FiscalizationRequestCreator {
            get {
                return (string) this.GetValue("FiscalizationConfiguration.TicketRequestCreator");
            }
            set {
                this.SetValue("FiscalizationConfiguration.TicketRequestCreator", value);
            }
        }

        /// <summary>
        /// Defaults to false and has no validator.
        /// </summary>
        public Boolean FiscalizationTruncateLongItemName {
            get {
                return (Boolean) this.GetValue("FiscalizationConfiguration.TruncateLongItemName");
            }
            set {
                this.SetValue("FiscalizationConfiguration.TruncateLongItemName", value);
            }
        }

        /// <summary>
        /// Document number source, checked by DocumentNumberSourceValidator. It takes its default,
        /// ShtrihEnums.DocumentNumberSource.COUNTER.Code, from the Shtrih device enums.
        /// </summary>
        public string DocumentNumberSource {
            get {
                return (string) this.GetValue("FiscalizationConfiguration.DocumentNumberSource");
            }
            set {
                this.SetValue("FiscalizationConfiguration.DocumentNumberSource", value);
            }
        }

        /// <summary>
        /// The default joins every Code in ContinuousDocumentNumberPart.Values with "|". For
        /// example, codes A, B and C would give "A|B|C".
        /// </summary>
        public string ContinuousDocumentNumberParts {
            get {
                return (string) this.GetValue("FiscalizationConfiguration.ContinuousDocumentNumberParts");
            }
            set {
                this.SetValue("FiscalizationConfiguration.ContinuousDocumentNumberParts", value);
            }
        }

        /// <summary>
        /// Default 300 with no validator. The key names no unit, unlike the .Milliseconds timeouts
        /// above.
        /// </summary>
        public Int32 SettingsSynchronizationTimeout {
            get {
                return (Int32) this.GetValue("FiscalizationConfiguration.SettingsSynchronizationTimeout");
            }
            set {
                this.SetValue("FiscalizationConfiguration.SettingsSynchronizationTimeout", value);
            }
        }

        /// <summary>
        /// Checked by SerialNumberTypeValidator and registered without a default.
        /// </summary>
        public string SerialNumberType {
            get {
                return (string) this.GetValue("FiscalizationConfiguration.SerialNumberType");
            }
            set {
                this.SetValue("FiscalizationConfiguration.SerialNumberType", value);
            }
        }

        /// <summary>
        /// Measure unit code, checked by MeasureUnitCodeValidator and given a fixed string default.
        /// </summary>
        public string DefaultMeasureUnitCode {
            get {
                return (string) this.GetValue("FiscalizationConfiguration.DefaultMeasureUnitCode");
            }
            set {
                this.SetValue("FiscalizationConfiguration.DefaultMeasureUnitCode", value);
            }
        }

        /// <summary>
        /// Service URL, checked by UrlValidator and registered without a default.
        /// </summary>
        public string FSCServiceUrl {
            get {
                return (string) this.GetValue("FiscalizationConfiguration.FSCServiceUrl");
            }
            set {
                this.SetValue("FiscalizationConfiguration.FSCServiceUrl", value);
            }
        }

        /// <summary>
        /// ShouldParseTextBlock defaults to true. The excise stamp and customer info flags below
        /// default to false.
        /// </summary>
        public Boolean ShouldParseTextBlock {
            get {
                return (Boolean) this.GetValue("FiscalizationConfiguration.ShouldParseTextBlock");
            }
            set {
                this.SetValue("FiscalizationConfiguration.ShouldParseTextBlock", value);
            }
        }

        public Boolean PrintExciseStamp {
            get {
                return (Boolean) this.GetValue("FiscalizationConfiguration.PrintExciseStamp");
            }
            set {
                this.SetValue("FiscalizationConfiguration.PrintExciseStamp", value);
            }
        }

        public Boolean PrintCustomerInfo {
            get {
                return (Boolean) this.GetValue("FiscalizationConfiguration.PrintCustomerInfo");
            }
            set {
                this.SetValue("FiscalizationConfiguration.PrintCustomerInfo", value);
            }
        }

        /// <summary>
        /// Bill content widths default to 36 for MinWidth and 64 for MaxWidth. The constructor
        /// registers no validator for either.
        /// </summary>
        public Int32 BillContentMinWidth {
            get {
                return (Int32) this.GetValue("FiscalizationConfiguration.BillContent.MinWidth");
            }
            set {
                this.SetValue("FiscalizationConfiguration.BillContent.MinWidth", value);
            }
        }

        public Int32 BillContentMaxWidth {
            get {
                return (Int32) this.GetValue("FiscalizationConfiguration.BillContent.MaxWidth");
            }
            set {
                this.SetValue("FiscalizationConfiguration.BillContent.MaxWidth", value);
            }
        }

        /// <summary>
        /// The only key in the DocumentContentConfiguration group. It defaults to String.Empty and
        /// has no validator.
        /// </summary>
        public string DocumentLanguage {
            get {
                return (string) this.GetValue("DocumentContentConfiguration.Language");
            }
            set {
                this.SetValue("DocumentContentConfiguration.Language", value);
            }
        }

        /// <summary>
        /// Protected, so code outside this class and its subclasses reaches the settings through
        /// Default. The whole table of descriptions is passed to ADD as a single array. Each entry
        /// chains a typed factory (STRING, INTEGER, BOOLEAN, FLOAT or INTEGERS), then an optional
        /// VALIDATION_CONTEXT with a validator type, an optional DEFAULT and, for three keys, a
        /// SYNONYM holding a second description plus a converter, which is null for the two cashier
        /// keys.
        /// </summary>
        protected ApplicationSettings(Configuration configuration) : base(configuration) {
            // Payment type numbers use two descriptions on the same key. The main one passes ";",
            // the FiscalizationConfiguration.PaymentTypeNumbersMatchingTemplate key and
            // THROW_EXCEPTION, uses PaymentTypeNumbersMatchingTemplateValidator and defaults to
            // {2, 3}. The synonym passes ";" with null for the other two arguments, uses
            // PaymentTypeNumbersValidator, defaults to {2, 3, 4} and converts with x => {x[2]},
            // keeping only the third element: {2, 3, 4} becomes {4}. An array with fewer than
            // three elements makes that converter throw IndexOutOfRangeException.
            this.ADD(new ISettingDescription[]{STRING_SETTING_DESCRIPTION("HardwareFootprintSourceType").VALIDATION_CONTEXT<HardwareFootprintSourceTypeValidator>().DEFAULT(FRCoreEnums.HardwareFootprintSourceType.DEFAULT.Code), STRING_SETTING_DESCRIPTION("Application.Mode").VALIDATION_CONTEXT<ApplicationModeValidator>().DEFAULT(DriverEnums.ApplicationMode.DEFAULT.Code), STRING_SETTING_DESCRIPTION("Application.Mode.Service.Address").VALIDATION_CONTEXT<UrlValidator>().DEFAULT("http://localhost:1234/FRService"), STRING_SETTING_DESCRIPTION("Application.Mode.Service.Binding"), BOOLEAN_SETTING_DESCRIPTION("Application.Mode.Service.ExitOnError").DEFAULT(true), STRING_SETTING_DESCRIPTION("Application.Server.Certifiacte.Validation").DEFAULT(ServerCertificateValidationMethod.DEFAULT.Code), BOOLEAN_SETTING_DESCRIPTION("NotifyIcon.MouseEvents.Enabled").DEFAULT(false), BOOLEAN_SETTING_DESCRIPTION("NotifyIcon.MouseEvents.ClickEnabled").DEFAULT(true), BOOLEAN_SETTING_DESCRIPTION("NotifyIcon.MouseEvents.DoubleClickEnabled").DEFAULT(true), STRING_SETTING_DESCRIPTION("EmulatorType").VALIDATION_CONTEXT<EmulatorTypeValidator>().DEFAULT(FRCoreEnums.EmulatorType.SHTRIH_FR_F_KZ.Code), STRING_SETTING_DESCRIPTION("HostConfiguration.COMPortName").VALIDATION_CONTEXT<COMPortNameValidator>().DEFAULT("[UNDEFINED]"), INTEGER_SETTING_DESCRIPTION("HostConfiguration.BaudRate").VALIDATION_CONTEXT<BaudRateValueValidator>().DEFAULT(115200), INTEGER_SETTING_DESCRIPTION("HostConfiguration.ReadTimeout").VALIDATION_CONTEXT<TimeoutValueValidator>().DEFAULT(100), STRING_SETTING_DESCRIPTION("DeviceConfiguration.COMPortName").VALIDATION_CONTEXT<COMPortNameValidator>().DEFAULT("[UNDEFINED]"), INTEGER_SETTING_DESCRIPTION("DeviceConfiguration.BaudRate").VALIDATION_CONTEXT<BaudRateValueValidator>().DEFAULT(115200), BOOLEAN_SETTING_DESCRIPTION("DeviceConfiguration.DtrEnable").DEFAULT(false), INTEGER_SETTING_DESCRIPTION("DeviceConfiguration.ReadTimeout").VALIDATION_CONTEXT<TimeoutValueValidator>().DEFAULT(100), INTEGER_SETTING_DESCRIPTION("DeviceConfiguration.CommandTimeout").VALIDATION_CONTEXT<TimeoutValueValidator>().DEFAULT(500), STRING_SETTING_DESCRIPTION("DeviceConfiguration.AccessPassword").DEFAULT("30"), BOOLEAN_SETTING_DESCRIPTION("DeviceConfiguration.PrintQRCodeAsString").DEFAULT(false), BOOLEAN_SETTING_DESCRIPTION("DeviceConfiguration.PrintXReportToFile").DEFAULT(false), BOOLEAN_SETTING_DESCRIPTION("DeviceConfiguration.PrintZReportToFile").DEFAULT(false), STRING_SETTING_DESCRIPTION("DeviceConfiguration.PrintAddressType").DEFAULT(FRCoreEnums.PrintAddressType.SHORT.Code), BOOLEAN_SETTING_DESCRIPTION("DeviceConfiguration.AcceptMultilineText").DEFAULT(true), BOOLEAN_SETTING_DESCRIPTION("DeviceConfiguration.SplitTextOnOverflow").DEFAULT(true), STRING_SETTING_DESCRIPTION("DeviceConfiguration.BehaviourScheme").VALIDATION_CONTEXT<BehaviourSchemeValidator>().DEFAULT("DEFAULT"), STRING_SETTING_DESCRIPTION("DeviceConfiguration.BehaviourSettings").DEFAULT(String.Empty), STRING_SETTING_DESCRIPTION("DeviceConfiguration.Rounding.Targets").VALIDATION_CONTEXT<RoundingTargetsValidator>(), STRING_SETTING_DESCRIPTION("DeviceConfiguration.Rounding.Method").VALIDATION_CONTEXT<RoundingMethodValidator>(), STRING_SETTING_DESCRIPTION("DeviceConfiguration.Drivers.PrinterType").VALIDATION_CONTEXT<PrinterDriverTypeValidator>().DEFAULT(PrinterDriverType.DEFAULT.Code), STRING_SETTING_DESCRIPTION("DeviceConfiguration.Drivers.MoneyBoxType").VALIDATION_CONTEXT<MoneyBoxDriverTypeValidator>().DEFAULT(MoneyBoxDriverType.DEFAULT.Code), STRING_SETTING_DESCRIPTION("DeviceConfiguration.Drivers.Printer.Settings").DEFAULT(String.Empty), STRING_SETTING_DESCRIPTION("DeviceConfiguration.QRCode.ECCLevel").DEFAULT(DeviceEnums.QRCodeECCLevel.Q.Code), STRING_SETTING_DESCRIPTION("DeviceConfiguration.QRCode.Scale").DEFAULT(DeviceEnums.QRCodeScale.Auto.Code), FLOAT_SETTING_DESCRIPTION("DeviceConfiguration.QRCode.GraphicAreaFillFactor").VALIDATION_CONTEXT<GraphicAreaFillFactorValidator>().DEFAULT(0.7f), BOOLEAN_SETTING_DESCRIPTION("DeviceConfiguration.QRCodeMark.Enabled").DEFAULT(false), STRING_SETTING_DESCRIPTION("DeviceConfiguration.QRCodeMark.RecipientCode").VALIDATION_CONTEXT<RecipientCodeValidator>().DEFAULT("ALDALIN"), STRING_SETTING_DESCRIPTION("DeviceConfiguration.QRCodeMark.MessageVersion").DEFAULT("0.1"), STRING_SETTING_DESCRIPTION("DeviceConfiguration.QRCodeMark.Template").DEFAULT(new[]{BillContentPlaceholders.LINE, BillContentPlaceholders.QR_CODE_MARK, BillContentPlaceholders.LINE}.ToString(x => x.Placeholder, String.Empty)), STRING_SETTING_DESCRIPTION("DeviceConfiguration.QRCodeMark.DataTemplate").DEFAULT(String.Empty), STRING_SETTING_DESCRIPTION("DeviceConfiguration.QRCodeMark.ECCLevel").DEFAULT(DeviceEnums.QRCodeECCLevel.Q.Code), STRING_SETTING_DESCRIPTION("DeviceConfiguration.QRCodeMark.Scale").DEFAULT(DeviceEnums.QRCodeScale.Auto.Code), FLOAT_SETTING_DESCRIPTION("DeviceConfiguration.QRCodeMark.GraphicAreaFillFactor").VALIDATION_CONTEXT<GraphicAreaFillFactorValidator>().DEFAULT(0.7f), STRING_SETTING_DESCRIPTION("FiscalizationConfiguration.PermittedContextCashiers").VALIDATION_CONTEXT<PermittedContextCashiersValidator>().DEFAULT("[UNDEFINED]").SYNONYM(STRING_SETTING_DESCRIPTION("FiscalizationConfiguration.Cashier.IDConfiguration").VALIDATION_CONTEXT<CashierIDConfigurationValidator>().DEFAULT("[UNDEFINED]"), null), STRING_SETTING_DESCRIPTION("FiscalizationConfiguration.DefaultContextCashier").VALIDATION_CONTEXT<DefaultContextCashierValidator>().DEFAULT("[UNDEFINED]").SYNONYM(STRING_SETTING_DESCRIPTION("FiscalizationConfiguration.Cashier.DefaultID").VALIDATION_CONTEXT<CashierDefaultIDValidator>().DEFAULT("[UNDEFINED]"), null), STRING_SETTING_DESCRIPTION("FiscalizationConfiguration.Proxy.Custom.Http.Address").VALIDATION_CONTEXT<UrlValidator>(), STRING_SETTING_DESCRIPTION("FiscalizationConfiguration.Proxy.Type").DEFAULT(ProxyType.NONE.Code), INTEGER_SETTING_DESCRIPTION("FiscalizationConfiguration.AllowedRegisterOperationTimeout.Milliseconds").DEFAULT(2000), INTEGER_SETTING_DESCRIPTION("FiscalizationConfiguration.AllowedXReportTimeout.Milliseconds").DEFAULT(5000), INTEGER_SETTING_DESCRIPTION("FiscalizationConfiguration.AllowedCloseWorkSessionTimeout.Milliseconds").DEFAULT(9000), INTEGERS_SETTING_DESCRIPTION("FiscalizationConfiguration.PaymentTypeNumbers").PARAMETERS(";", "FiscalizationConfiguration.PaymentTypeNumbersMatchingTemplate", THROW_EXCEPTION<int[]>).VALIDATION_CONTEXT<PaymentTypeNumbersMatchingTemplateValidator>().DEFAULT(new int[]{2, 3}).SYNONYM(INTEGERS_SETTING_DESCRIPTION("FiscalizationConfiguration.PaymentTypeNumbers").PARAMETERS(";", null, null).VALIDATION_CONTEXT<PaymentTypeNumbersValidator>().DEFAULT(new int[]{2, 3, 4}), ((int[] x) => new int[]{x[2]})), STRING_SETTING_DESCRIPTION("FiscalizationConfiguration.TicketRequestCreator").VALIDATION_CONTEXT<TicketRequestCreatorValidator>().DEFAULT(TicketRequestCreatorType.PRIMARY.Code), BOOLEAN_SETTING_DESCRIPTION("FiscalizationConfiguration.TruncateLongItemName").DEFAULT(false), STRING_SETTING_DESCRIPTION("FiscalizationConfiguration.DocumentNumberSource").VALIDATION_CONTEXT<DocumentNumberSourceValidator>().DEFAULT(ShtrihEnums.DocumentNumberSource.COUNTER.Code), STRING_SETTING_DESCRIPTION("FiscalizationConfiguration.ContinuousDocumentNumberParts").VALIDATION_CONTEXT<ContinuousDocumentNumberPartsValidator>().DEFAULT(ContinuousDocumentNumberPart.Values.ToString(x => x.Code, "|")), BOOLEAN_SETTING_DESCRIPTION("FiscalizationConfiguration.ShouldParseTextBlock").DEFAULT(true), BOOLEAN_SETTING_DESCRIPTION("FiscalizationConfiguration.PrintExciseStamp").DEFAULT(false), BOOLEAN_SETTING_DESCRIPTION("FiscalizationConfiguration.PrintCustomerInfo").DEFAULT(false), STRING_SETTING_DESCRIPTION("FiscalizationConfiguration.FSCServiceUrl").VALIDATION_CONTEXT<UrlValidator>(), INTEGER_SETTING_DESCRIPTION("FiscalizationConfiguration.SettingsSynchronizationTimeout").DEFAULT(300), STRING_SETTING_DESCRIPTION("FiscalizationConfiguration.SerialNumberType").VALIDATION_CONTEXT<SerialNumberTypeValidator>(), STRING_SETTING_DESCRIPTION("FiscalizationConfiguration.DefaultMeasureUnitCode").VALIDATION_CONTEXT<MeasureUnitCodeValidator>().DEFAULT("642"), INTEGER_SETTING_DESCRIPTION("FiscalizationConfiguration.BillContent.MinWidth").DEFAULT(36), INTEGER_SETTING_DESCRIPTION("FiscalizationConfiguration.BillContent.MaxWidth").DEFAULT(64), STRING_SETTING_DESCRIPTION("DocumentContentConfiguration.Language").DEFAULT(String.Empty)});
        }

        /// <summary>
        /// Always throws and never returns, so T only serves to fit the generic handler slot, here
        /// as int[]. The ArgumentException message puts source.Key in square brackets so the
        /// failing configuration key is visible.
        /// </summary>
        private T THROW_EXCEPTION<T>(AbstractSettingDescription<T> source) {
            throw new ArgumentException(String.Format("НЕ СМОГЛИ ПРОЧИТАТЬ ЗНАЧЕНИЕ УКАЗАННОЕ В КОНФИГУРАЦИОННОМ ФАЙЛЕ ДЛЯ КЛЮЧА: [{0}]", source.Key));
        }

        /// <summary>
        /// The first access opens the executable's own configuration file
        /// (ConfigurationUserLevel.None, not a per-user file) and caches the instance built from it
        /// in default_instance. Later accesses return that object until Deinitialize clears it.
        /// </summary>
        public static ApplicationSettings Default {
            get {
                return default_instance ?? (default_instance = new ApplicationSettings(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None)));
            }
        }

        /// <summary>
        /// Goes through Default, so after Deinitialize this first builds a new instance from the
        /// file and then flushes it. RefreshSection("appSettings") makes ConfigurationManager
        /// reread that section from disk on its next access instead of serving its cached copy.
        /// </summary>
        public static void Save() {
            Default.Flush();
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// Only clears the cached reference and does not flush. Call Save first if values set on
        /// the current instance must be kept.
        /// </summary>
        public static void Deinitialize() {
            default_instance = null;
        }

    }
}
