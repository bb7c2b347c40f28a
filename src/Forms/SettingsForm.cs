/*
 * A settings dialog that copies ApplicationSettings.Default into the editors when it loads, and on
 * Save checks the input, writes it back and saves. The constructor wraps the Initialize* methods
 * in EnumerationCache objects, and the load handler binds these lists to the combo boxes before
 * filling in the stored values. Save raises ValidationException for any failed check; the handler
 * catches it, focuses the control attached to it, shows the message and leaves the form open.
 */
namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.IO.Ports;

    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    using com.aldalin.neofiscal.Commons.Logging;
    using com.aldalin.neofiscal.Commons.Validation.Assertions;
    using com.aldalin.neofiscal.Commons.DataCache;
    using com.aldalin.neofiscal.Commons.Helpers.Objects;

    using NFDDomain.Classes.Helpers.FetchingHelpers;

    using ApplicationCommons.Application.Logging;
    using ApplicationCommons.Helpers;
    using ApplicationCommons.XtraEditors;

    using FRCore.Classes.Enums;

    using DeviceDrivers.Enums.Drivers;

    using Classes.Settings;

    public partial class SettingsForm : Form
    {
        #region Свойства

        protected EnumerationCache<string> EmulatorTypeDataSource { get; set; }

        protected EnumerationCache<string> DeviceTypeDataSource { get; set; }

        /// <summary>
        /// A single list object is bound to both the host and the device COM port combo boxes.
        /// </summary>
        protected IEnumerable<string> COMPortDataSource { get; set; }

        protected IEnumerable<int> BaudRateDataSource { get; set; }

        /// <summary>
        /// The array order is the index order of FiscalizationPaymentTypeNumbers: index 0 is the
        /// card editor and index 1 is the mobile editor, both when loading and when saving.
        /// </summary>
        protected ComboBoxEdit[] PaymentTypeNumberControls { get; set; }

        #endregion

        #region class SettingsForm

        public SettingsForm()
        {
            InitializeComponent();
            EmulatorTypeDataSource = new EnumerationCache<string>(InitializeEmulatorTypeDataSource);
            DeviceTypeDataSource = new EnumerationCache<string>(InitializeDeviceTypeDataSource);
            COMPortDataSource = new EnumerationCache<string>(InitializeCOMPortDataSource);
            BaudRateDataSource = new EnumerationCache<int>(InitializeBaudRateDataSource);
            PaymentTypeNumberControls = new[]
            {
                cbeCardPaymentTypeNumber,
                cbeMobilePaymentTypeNumber
            };
        }

        #endregion

        #region Инициализация значений

        protected IEnumerable<string> InitializeEmulatorTypeDataSource()
        {
            return EmulatorType.Values
                .Select(x => x.Code)
                .OrderBy(x => x)
                .ToList();
        }

        protected IEnumerable<string> InitializeDeviceTypeDataSource()
        {
            // FILE is removed, so the driver type list never offers it.
            return PrinterDriverType.Values
                .Except(new[]
                {
                    PrinterDriverType.FILE
                })
                .Select(x => x.Code)
                .OrderBy(x => x)
                .ToList();
        }

        protected IEnumerable<string> InitializeCOMPortDataSource()
        {
            // The port names are read from the system when the list is built, and ToList keeps
            // that snapshot.
            return SerialPort.GetPortNames()
                .OrderAsNumeric("COM")
                .ToList();
        }

        protected IEnumerable<int> InitializeBaudRateDataSource()
        {
            return new[] { 2400, 4800, 9600, 19200, 38400, 57600, 115200 }
                .OrderBy(x => x)
                .ToList();
        }

        #endregion

        #region Обработчики событий

        private void SettingsForm_Load(object sender, EventArgs e)
        {
            // This runs before InitializeDefaults, so it comes before any value is read from
            // ApplicationSettings.Default.
            ApplicationSettings.Deinitialize();
            InitializeDataSources();
            InitializeDefaults();
        }

        private void InitializeDataSources()
        {
            // The lists are bound before InitializeDefaults sets SelectedItem, so the stored
            // values can be matched against the items.
            cbeEmulatorType.SetDataSource(EmulatorTypeDataSource);
            cbeHostCOMName.SetDataSource(COMPortDataSource);
            cbeHostBaudRate.SetDataSource(BaudRateDataSource);
            cbeDeviceType.SetDataSource(DeviceTypeDataSource);
            cbeDeviceCOMName.SetDataSource(COMPortDataSource);
            cbeDeviceBaudRate.SetDataSource(BaudRateDataSource);
        }

        protected void InitializeDefaults()
        {
            cbeEmulatorType.SelectedItem = ApplicationSettings.Default.EmulatorType;
            cbeHostCOMName.SelectedItem = ApplicationSettings.Default.HostCOMPortName;
            cbeHostBaudRate.SelectedItem = ApplicationSettings.Default.HostBaudRate;
            spHostReadTimeout.Value = ApplicationSettings.Default.HostReadTimeout;
            cbeDeviceType.SelectedItem = ApplicationSettings.Default.DevicePrinterDriverType;
            cbeDeviceCOMName.SelectedItem = ApplicationSettings.Default.DeviceCOMPortName;
            cbeDeviceBaudRate.SelectedItem = ApplicationSettings.Default.DeviceBaudRate;
            spDeviceReadTimeout.Value = ApplicationSettings.Default.DeviceReadTimeout;
            teDevicePassword.Text = ApplicationSettings.Default.DeviceAccessPassword;
            tePrinterSettings.Text = ApplicationSettings.Default.DevicePrinterDriverSettings;

            if (ApplicationSettings.Default.FiscalizationProxyCustomHttpAddress.IsNotEmpty())
            {
                var uri = new Uri(ApplicationSettings.Default.FiscalizationProxyCustomHttpAddress);
                teProxyCustomHttpAddress.Text = uri.Host;
                seProxyCustomHttpPort.Value = uri.Port;
            }
            // Setting EditValue raises rgProxyType_EditValueChanged, which enables or disables the
            // custom proxy panel to match.
            rgProxyType.EditValue = ProxyType.GetByCode(ApplicationSettings.Default.FiscalizationProxyType).Code;

            teCashiersList.Text = ApplicationSettings.Default.FiscalizationPermittedContextCashiers;
            teCashiersDefault.Text = ApplicationSettings.Default.FiscalizationDefaultContextCashier;

            var settings = ApplicationSettings.Default.FiscalizationPaymentTypeNumbers;
            for (int i = 0; i < PaymentTypeNumberControls.Length; ++i)
            {
                // A stored array shorter than the list of controls leaves the remaining editors
                // null, and they show their NullText. For example, {2} sets card to 2 and mobile
                // to null.
                PaymentTypeNumberControls[i].EditValue = settings.Length > i ? settings[i] : (object)null;
            }
        }

        private void sbOk_Click(object sender, EventArgs e)
        {
            try
            {
                "Сохраняем изменения в конфигурационном файле приложения".Info();
                // An unselected editor gives null. A selected value becomes its string form, so
                // loaded ints and list items compare the same.
                var numbers = PaymentTypeNumberControls.Select(x => x.EditValue?.ToString()).ToArray();
                // Every payment type must have a number.
                AssertionHelper.AssertNone(numbers.ThatHas(x => x == null))
                    .Return("Сопоставление номеров типов оплат с типами оплат программного фискализатора должно быть указано для всех типов оплат");
                // No two payment types may share a number. For example, card "3" and mobile "3"
                // form a group of two and are rejected.
                AssertionHelper.AssertNone(
                        numbers
                            .GroupBy(x => x)
                            .ThatHas(x => x.Count() > 1)
                    )
                    .Return("Недопустимо указание одинаковых номеров для разных типов оплат");

                // The stored address stays empty unless the CUSTOM proxy type is selected.
                string proxyCustomHttpAddress = string.Empty;
                if ((string)rgProxyType.EditValue == ProxyType.CUSTOM.Code)
                {
                    var url = ConstructProxyUrl(teProxyCustomHttpAddress.Text, (int)seProxyCustomHttpPort.Value);
                    AssertionHelper.AssertIsNotEmpty(url)
                        .Return("Адрес прокси задан некорректно", teProxyCustomHttpAddress);
                    // A typed scheme such as https passes parsing but is rejected here.
                    AssertionHelper.AssertThat(url.Scheme).IsEqualTo(Uri.UriSchemeHttp)
                        .Return("Поддерживается только HTTP прокси", teProxyCustomHttpAddress);
                    // AbsoluteUri stores the scheme, host and port together, in the form that
                    // InitializeDefaults parses back.
                    proxyCustomHttpAddress = url.AbsoluteUri;
                }
                ApplicationSettings.Default.EmulatorType = (string)cbeEmulatorType.SelectedItem;
                ApplicationSettings.Default.HostCOMPortName = (string)cbeHostCOMName.SelectedItem;
                ApplicationSettings.Default.HostBaudRate = (int)cbeHostBaudRate.SelectedItem;
                ApplicationSettings.Default.HostReadTimeout = (int)spHostReadTimeout.Value;
                ApplicationSettings.Default.DevicePrinterDriverType = (string)cbeDeviceType.SelectedItem;
                ApplicationSettings.Default.DeviceCOMPortName = (string)cbeDeviceCOMName.SelectedItem;
                ApplicationSettings.Default.DeviceBaudRate = (int)cbeDeviceBaudRate.SelectedItem;
                ApplicationSettings.Default.DeviceReadTimeout = (int)spDeviceReadTimeout.Value;
                ApplicationSettings.Default.DeviceAccessPassword = teDevicePassword.Text;
                ApplicationSettings.Default.DevicePrinterDriverSettings = tePrinterSettings.Text;
                ApplicationSettings.Default.FiscalizationProxyType = ProxyType.GetByCode((string)rgProxyType.EditValue).Code;
                ApplicationSettings.Default.FiscalizationProxyCustomHttpAddress = proxyCustomHttpAddress;
                ApplicationSettings.Default.FiscalizationPermittedContextCashiers = teCashiersList.Text;
                ApplicationSettings.Default.FiscalizationDefaultContextCashier = teCashiersDefault.Text;
                // The checks above make every entry non-null. Each entry is either a list item or
                // the string form of a stored int, so int.Parse gets digits.
                ApplicationSettings.Default.FiscalizationPaymentTypeNumbers = numbers.Select(int.Parse).ToArray();
                ApplicationSettings.Save();
                // The configuration is logged after it has been saved.
                CommonLogging<Program>.LogConfiguration(CommonLogging<Program>.ApplicationConfiguration);

                // This is reached only when all checks passed and the settings were saved.
                Close();
            }
            catch (com.aldalin.neofiscal.Commons.Validation.Exceptions.ValidationException exception)
            {
                (exception.Context as Control)?.Focus();
                // The control given to Return as the second argument arrives as exception.Context
                // and is focused before the message appears.
                MessageBox.Show(exception.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void sbCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void rgProxyType_EditValueChanged(object sender, EventArgs e)
        {
            // The address and port fields can be edited only while CUSTOM is selected.
            pcProxyCustomHttp.Enabled = (string)rgProxyType.EditValue == ProxyType.CUSTOM.Code;
        }

        private static Uri ConstructProxyUrl(string url, int port)
        {
            try
            {
                var uriBuilder = new UriBuilder(url) { Port = port };
                return uriBuilder.Uri;
            }
            catch (Exception)
            {
                // Any parsing failure becomes null, and sbOk_Click reports null as an invalid
                // address.
                return null;
            }
        }

        #endregion
    }
}
