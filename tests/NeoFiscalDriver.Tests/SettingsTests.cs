/*
 * Tests the settings layer. SettingsForm must show the stored values, save changed ones on OK, and
 * refuse bad ones without touching the config file, and Cancel must leave the file alone.
 * ApplicationSettings.Default must apply defaults, legacy synonyms and validators, and report a
 * bad value together with its key. Each validator's bounds are checked directly. Config.Use sets
 * the key and value pairs of a test, and Dispose calls it with none afterwards.
 */
using System;
using System.Configuration;
using System.IO;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms;
using DevExpress.XtraEditors;
using Xunit;

namespace NeoFiscalDriver.Tests
{
    public class SettingsTests : IDisposable
    {
        public void Dispose()
        {
            Config.Use();
        }

        /// <summary>
        /// This is the path of the executable's own config file, which the refusal test compares as
        /// text before and after.
        /// </summary>
        private static string ConfigFile
        {
            get { return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath; }
        }

        [Fact]
        public void SettingsWindowShowsSavedSettingsAndSavesChangedOnes()
        {
            // PaymentTypeNumbers holds the card number, then the mobile number, so "4;2" means
            // card 4 and mobile 2.
            Config.Use("FiscalizationConfiguration.PaymentTypeNumbers", "4;2", "DeviceConfiguration.AccessPassword", "77");
            Ui.Run(() =>
            {
                using (var form = new SettingsForm())
                {
                    form.Show();
                    var card = Ui.Field<ComboBoxEdit>(form, "cbeCardPaymentTypeNumber");
                    Assert.Equal("4", card.EditValue.ToString());
                    Assert.Equal("2", Ui.Field<ComboBoxEdit>(form, "cbeMobilePaymentTypeNumber").EditValue.ToString());
                    Assert.Equal("77", Ui.Field<TextEdit>(form, "teDevicePassword").Text);

                    card.EditValue = "3";
                    Ui.Field<TextEdit>(form, "teDevicePassword").Text = "55";
                    Ui.Field<RadioGroup>(form, "rgProxyType").EditValue = "CUSTOM";
                    Ui.Field<TextEdit>(form, "teProxyCustomHttpAddress").Text = "proxy.local";
                    Ui.Field<SpinEdit>(form, "seProxyCustomHttpPort").Value = 3128;
                    // The OK handler is called by name. It saves the values and hides the window.
                    Ui.Invoke(form, "sbOk_Click", null, null);

                    Assert.False(form.Visible);
                    // Only the card number changed, so the stored pair becomes "3;2".
                    Assert.Equal("3;2", Config.Read("FiscalizationConfiguration.PaymentTypeNumbers"));
                    Assert.Equal("55", Config.Read("DeviceConfiguration.AccessPassword"));
                    Assert.Equal("CUSTOM", Config.Read("FiscalizationConfiguration.Proxy.Type"));
                    // The host "proxy.local" and the port 3128 are stored together as one address
                    // with scheme and trailing slash.
                    Assert.Equal("http://proxy.local:3128/", Config.Read("FiscalizationConfiguration.Proxy.Custom.Http.Address"));
                }
            });
        }

        [Fact]
        public void SettingsWindowRefusesBadValuesAndCancelLeavesTheFileAsItWas()
        {
            Config.Use("FiscalizationConfiguration.PaymentTypeNumbers", "4;2");
            // A text snapshot of the config file, to prove that neither a refused OK nor Cancel
            // writes to it.
            var saved = File.ReadAllText(ConfigFile);
            Ui.Run(() =>
            {
                using (var form = new SettingsForm())
                {
                    form.Show();
                    var card = Ui.Field<ComboBoxEdit>(form, "cbeCardPaymentTypeNumber");
                    var address = Ui.Field<TextEdit>(form, "teProxyCustomHttpAddress");
                    // Each ok() call presses OK through its handler, and the text it returns is
                    // what the assertions check.
                    Func<string> ok = () => Ui.Message(() => Ui.Invoke(form, "sbOk_Click", null, null));

                    // An empty card number is refused first. Then "2" repeats the mobile number
                    // and is refused as a duplicate. Then "3" passes, so the proxy rules are
                    // reached.
                    card.EditValue = null;
                    Assert.Contains("должно быть указано для всех типов оплат", ok());
                    card.EditValue = "2";
                    Assert.Contains("Недопустимо указание одинаковых номеров", ok());
                    card.EditValue = "3";
                    Ui.Field<RadioGroup>(form, "rgProxyType").EditValue = "CUSTOM";
                    address.Text = "http://[bad";
                    Assert.Contains("Адрес прокси задан некорректно", ok());
                    // A bad proxy address moves the focus to the address field.
                    Assert.Same(address, form.ActiveControl);
                    // Focus is moved back to the card field so that the next check proves the
                    // second refusal moves it again.
                    form.ActiveControl = card;
                    address.Text = "ftp://host";
                    // An address with the ftp scheme gets exactly this message, since only HTTP
                    // proxies are accepted.
                    Assert.Equal("Поддерживается только HTTP прокси", ok());
                    Assert.Same(address, form.ActiveControl);
                    Assert.True(form.Visible);
                    Assert.Equal(saved, File.ReadAllText(ConfigFile));

                    Ui.Invoke(form, "sbCancel_Click", null, null);
                    Assert.False(form.Visible);
                    Assert.Equal(saved, File.ReadAllText(ConfigFile));
                }
            });
        }

        [Fact]
        public void SettingsAreReadWithTheirRealValidatorsDefaultsAndSynonyms()
        {
            Config.Use("FiscalizationConfiguration.Cashier.IDConfiguration", "1;2");
            // With only the legacy cashier key set, the COM port name falls back to its default
            // and the permitted cashiers take the legacy value.
            Assert.Equal("[UNDEFINED]", ApplicationSettings.Default.HostCOMPortName);
            Assert.Equal("1;2", ApplicationSettings.Default.FiscalizationPermittedContextCashiers);
            // Payment numbers default to 2 and 3, and the custom proxy address defaults to null.
            Assert.Equal(new[] { 2, 3 }, ApplicationSettings.Default.FiscalizationPaymentTypeNumbers);
            Assert.Null(ApplicationSettings.Default.FiscalizationProxyCustomHttpAddress);

            Config.Use("FiscalizationConfiguration.PaymentTypeNumbers", "2;3;4", "FiscalizationConfiguration.PermittedContextCashiers", "5",
                "FiscalizationConfiguration.Cashier.IDConfiguration", "1;2");
            // Three numbers fail the main rule, as the validator test below shows, yet this one is
            // read through the legacy rule as the single number 4.
            Assert.Equal(new[] { 4 }, ApplicationSettings.Default.FiscalizationPaymentTypeNumbers);
            // When both keys are present, the PermittedContextCashiers key wins over its legacy
            // synonym.
            Assert.Equal("5", ApplicationSettings.Default.FiscalizationPermittedContextCashiers);
        }

        [Fact]
        public void InvalidOrUnreadableSettingFailsWithItsKey()
        {
            Config.Use("HostConfiguration.BaudRate", "12345");
            // The error message carries the failing key in square brackets.
            Assert.Contains("[HostConfiguration.BaudRate]", Assert.ThrowsAny<Exception>(() => ApplicationSettings.Default.HostBaudRate).Message);

            // Neither the main rule nor the legacy three-number one accepts it: the main rule's message is kept.
            Config.Use("FiscalizationConfiguration.PaymentTypeNumbers", "2;5");
            // 5 lies outside the range of 2 to 4, so neither rule takes "2;5".
            Assert.Contains("ТОЛЬКО ОТ 2-х до 4-х", Assert.ThrowsAny<Exception>(() => ApplicationSettings.Default.FiscalizationPaymentTypeNumbers).Message);

            Config.Use("FiscalizationConfiguration.PaymentTypeNumbers", "2;x");
            // Throws requires exactly ArgumentException, not a subtype, for a value that is not a
            // number.
            var unreadable = Assert.Throws<ArgumentException>(() => ApplicationSettings.Default.FiscalizationPaymentTypeNumbers);
            Assert.Contains("[FiscalizationConfiguration.PaymentTypeNumbers]", unreadable.Message);
        }

        [Fact]
        public void ValidatorsHoldTheirBoundaries()
        {
            var payments = new PaymentTypeNumbersMatchingTemplateValidator();
            Assert.True(payments.IsValid(new[] { 2, 4 }));
            // These validators throw on a bad value rather than return false. The cases are three
            // numbers, 1 or 5 out of range, and a repeated number.
            foreach (var numbers in new[] { new[] { 2, 3, 4 }, new[] { 1 }, new[] { 5 }, new[] { 3, 3 } })
                Assert.ThrowsAny<Exception>(() => payments.IsValid(numbers));

            var fill = new GraphicAreaFillFactorValidator();
            // The fill factor accepts 0.1 to 1.0 inclusive, and values just outside throw.
            Assert.True(fill.IsValid(0.1f) && fill.IsValid(1.0f));
            Assert.ThrowsAny<Exception>(() => fill.IsValid(0.09f));
            Assert.ThrowsAny<Exception>(() => fill.IsValid(1.01f));

            var unit = new MeasureUnitCodeValidator();
            // An empty unit code returns false, five characters pass, and six throw with a length
            // message.
            Assert.False(unit.IsValid(""));
            Assert.True(unit.IsValid("12345"));
            Assert.Contains("не может превышать 5 символов", Assert.ThrowsAny<Exception>(() => unit.IsValid("123456")).Message);

            var recipient = new RecipientCodeValidator();
            // Recipient codes may be up to 1024 characters; 1025 throws.
            Assert.True(recipient.IsValid(new string('A', 1024)));
            Assert.ThrowsAny<Exception>(() => recipient.IsValid(new string('A', 1025)));

            var url = new UrlValidator();
            // An empty URL counts as valid and a relative path does not.
            Assert.True(url.IsValid("") && url.IsValid("http://127.0.0.1:1/x"));
            Assert.False(url.IsValid("/FRService"));

            Assert.True(new RoundingTargetsValidator().IsValid("TOTAL"));
            // A single rounding target is accepted; two joined with '|' are refused.
            Assert.False(new RoundingTargetsValidator().IsValid("TOTAL|ITEM"));
            Assert.True(new ContinuousDocumentNumberPartsValidator().IsValid("DOCUMENT_NUMBER"));
            Assert.False(new ContinuousDocumentNumberPartsValidator().IsValid("SHIFT"));

            var offline = new OfflineAllowedPeriodValidator();
            // 72 hours is the maximum, and int.MaxValue returns false rather than failing.
            Assert.True(offline.IsValid(72));
            Assert.False(offline.IsValid(73));
            Assert.False(offline.IsValid(int.MaxValue));

            Assert.False(new COMPortNameValidator().IsValid(""));
        }
    }
}
