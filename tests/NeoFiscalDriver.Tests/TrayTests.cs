/*
 * Tests the tray's CustomApplicationContext and its InformationControl panel. WithTray applies
 * config pairs, builds a WorkFolder from a fiscal memory XML made by Memory, creates the context,
 * and runs the test body. Afterwards it disposes the icon and the context and resets the config.
 * State reads the context's nonpublic ApplicationManager through reflection. Colour compares the
 * tray icon with the resource icons by one pixel. Restart swaps the fiscal memory file between a
 * stop and a start, so the next start reads the new register state. The panel tests feed
 * ApplyEmulatorState built event args directly, without any driver.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using com.aldalin.neofiscaldriver.ApplicationCommons.Application.States;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args;
using com.aldalin.neofiscaldriver.NeoFiscalDriver;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Domain;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms.UserControls;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.Enums;
using DevExpress.XtraEditors;
using Xunit;

namespace NeoFiscalDriver.Tests
{
    public class TrayTests
    {
        [Fact]
        public void MenuStopsAndStartsTheDriverAndAFailedStartShowsTheErrorIcon()
        {
            WithTray(Memory(false), (context, folder) =>
            {
                var notifyIcon = Ui.Field<NotifyIcon>(context, "notifyIcon");
                // The print-copy item becoming available marks the end of the start.
                Ui.WaitFor(() => Item(context, "tsmiPrintDocumentCopyItem").Available);
                Assert.Equal(ApplicationState.Started, State(context));
                Assert.Equal(Colour("StartedState"), Colour(notifyIcon.Icon));
                Assert.True(Item(context, "tsmiStopItem").Available);
                Assert.False(Item(context, "tsmiStartItem").Available);

                Ui.Invoke(context, "tsmiStopItem_Click", null, null);
                Assert.Equal(ApplicationState.Stopped, State(context));
                // The resource is looked up under this exact name.
                Assert.Equal(Colour("StopedState"), Colour(notifyIcon.Icon));
                Assert.True(Item(context, "tsmiStartItem").Available);
                Assert.False(Item(context, "tsmiStopItem").Available);
                Assert.True(Item(context, "tsmiSettingsItem").Enabled);
                // While stopped, Settings stays enabled but both print-copy items are disabled.
                Assert.False(Item(context, "tsmiPrintDocumentCopyItem").Enabled);
                Assert.False(Item(context, "tsmiPrintZReportCopyItem").Enabled);

                // This baud rate makes the next start fail, and Start is still offered in the
                // error state.
                Config.Use("HostConfiguration.BaudRate", "12345");
                Ui.Invoke(context, "tsmiStartItem_Click", null, null);
                Ui.WaitFor(() => State(context) == ApplicationState.ErrorOccured);
                Assert.Equal(Colour("ErrorOccuredState"), Colour(notifyIcon.Icon));
                Assert.True(Item(context, "tsmiStartItem").Available);
            });
        }

        [Fact]
        public void LeftClickOnTheIconTogglesTheDriverOnlyWhenMouseEventsAreEnabled()
        {
            WithTray(Memory(false), (context, folder) =>
            {
                var timer = Ui.Field<Timer>(context, "mouseClickTimer");
                // With mouse events not enabled in the config, a left click does not enable the
                // click timer.
                Ui.Invoke(context, "notifyIcon_MouseClick", null, Click(MouseButtons.Left));
                Assert.False(timer.Enabled);

                Config.Use("NotifyIcon.MouseEvents.Enabled", "true");
                // A right click is ignored even with mouse events on.
                Ui.Invoke(context, "notifyIcon_MouseClick", null, Click(MouseButtons.Right));
                Assert.False(timer.Enabled);
                // Each left click toggles the driver: started to stopped, then back to started.
                Ui.Invoke(context, "notifyIcon_MouseClick", null, Click(MouseButtons.Left));
                Ui.WaitFor(() => State(context) == ApplicationState.Stopped);
                Ui.Invoke(context, "notifyIcon_MouseClick", null, Click(MouseButtons.Left));
                Ui.WaitFor(() => State(context) == ApplicationState.Started);
            });
        }

        [Fact]
        public void OpenLogFolderCreatesTheInfoLogFolder()
        {
            // The Logs folder sits in the test base directory, not in the work folder.
            var logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
            var created = false;
            // No FSC address: the driver writes no log that would create the folder too.
            WithTray(Memory(false), (context, folder) =>
            {
                // The folder is deleted inside the body, so only the menu handler can create it
                // again.
                if (Directory.Exists(logs))
                    Directory.Delete(logs, true);
                // Mono 6.8 cannot start a folder and the program says so, before it logs the failure.
                Ui.Answering(() => Ui.Invoke(context, "tsmiOpenLogFolderItem_Click", null, null), box =>
                {
                    // Any other message box is answered with false. The folder is checked when
                    // this box appears, which comes before the failure is logged, so the log
                    // writer cannot have created the folder.
                    if (box.Text != "Не можем открыть директорию логирования") return false;
                    created = Directory.Exists(logs);
                    Ui.Click(box, "OK");
                    return true;
                });
            }, "FiscalizationConfiguration.FSCServiceUrl", "");
            Assert.True(created);
        }

        [Fact]
        public void ExitClosesToolWindowsStopsTheDriverAndHidesTheIcon()
        {
            WithTray(Memory(false), (context, folder) =>
            {
                Ui.Invoke(context, "tsmiStopItem_Click", null, null);
                // The settings window is opened while the driver is stopped, and starting again
                // must leave it open.
                Ui.Invoke(context, "tsmiSettingsItem_Click", null, null);
                var settings = Ui.Field<SettingsForm>(context, "settingsForm");
                Ui.Invoke(context, "tsmiStartItem_Click", null, null);
                Assert.True(settings.Visible);
                Assert.Equal(ApplicationState.Started, State(context));

                // Exit must hide the settings window, stop the driver and hide the icon.
                Ui.Invoke(context, "tsmiExitItem_Click", null, null);
                Assert.False(settings.Visible);
                Assert.Equal(ApplicationState.Stopped, State(context));
                Assert.False(Ui.Field<NotifyIcon>(context, "notifyIcon").Visible);
            });
        }

        [Fact]
        public void DeinitializationIsOfferedOnlyForAClosedShiftOfAnOnlineRegister()
        {
            WithTray(Memory(true), (context, folder) =>
            {
                var deinitialize = Item(context, "tsmiDeinitializeItem");
                var unavailable = Item(context, "tschDeinitializeUnavailableItem");
                // With an open shift only the hint is shown, and Deinitialize is hidden.
                Ui.WaitFor(() => Hint(context).Contains("смена открыта"));
                Assert.True(unavailable.Available);
                Assert.False(deinitialize.Available);

                // A closed shift on a register in Normal mode makes Deinitialize available.
                Restart(context, folder, Memory(false));
                Ui.WaitFor(() => deinitialize.Available);
                Assert.False(unavailable.Available);

                // The FSC unreachable: the register turns autonomous after the initialized event.
                Config.Use("FiscalizationConfiguration.FSCServiceUrl", "http://127.0.0.1:1/fsc/");
                Restart(context, folder, Memory(false));
                Ui.WaitFor(() => Hint(context).Contains("режим работы автономный"));
                Assert.True(unavailable.Available);
                Assert.False(deinitialize.Available);
            });
        }

        [Fact]
        public void InformationPanelShowsTheRegisterItsModeAndShift()
        {
            Ui.Run(() =>
            {
                using (var form = new Form())
                {
                    var panel = new InformationControl();
                    form.Controls.Add(panel);
                    form.Show();
                    var now = DateTime.Now;
                    // Initialization-required args show the caption and hide the register rows.
                    panel.ApplyEmulatorState(new InitializationRequiredStateChangedEventArgs(null));
                    Assert.True(Label(panel, "lblInitializationRequiredCaption").Visible);
                    Assert.False(Label(panel, "lblRNM").Visible);

                    panel.ApplyEmulatorState(new InitializedStateChangedEventArgs(Kkm(Mode.Normal, now), Shift(now.AddHours(-2), null)));
                    Assert.False(Label(panel, "lblInitializationRequiredCaption").Visible);
                    Assert.True(Label(panel, "lblRNM").Visible);
                    Assert.Equal("600300000001", Label(panel, "lblRNM").Text);
                    Assert.Equal("SN-600300000001", Label(panel, "lblSerialNumber").Text);
                    Assert.Equal("7", Label(panel, "lblKKMCashDeskCode").Text);
                    Assert.Equal("ТОО Тест", Label(panel, "lblTaxPayer").Text);
                    Assert.Equal("(KTC) АО «Казахтелеком»", Label(panel, "lblOFDType").Text);
                    Assert.Equal("нормальный", Label(panel, "lblMode").Text);
                    // A shift opened two hours ago and not closed is still within its 24 hours.
                    Assert.Equal("открыта, 24 часа не кончились", Label(panel, "lblWorkSession").Text);

                    // Opened 25 hours ago, the shift has run past 24 hours and the text is marked
                    // bold. Setting a closure time turns it into closed.
                    panel.ApplyEmulatorState(new WorkSessionStateChangedEventArgs(Shift(now.AddHours(-25), null)));
                    Assert.Equal("открыта, <b>24 часа закончились</b>", Label(panel, "lblWorkSession").Text);
                    panel.ApplyEmulatorState(new WorkSessionStateChangedEventArgs(Shift(now.AddHours(-25), now)));
                    Assert.Equal("закрыта", Label(panel, "lblWorkSession").Text);

                    // 72 offline hours allowed: 12 left, none left, more than 24 left.
                    panel.ApplyEmulatorState(new KKMStateChangedEventArgs(Kkm(Mode.Autonomous, now.AddHours(-60))));
                    // now was taken before this call, so slightly more than 60 hours have passed
                    // and the remaining time reads 11:59 rather than 12:00.
                    Assert.Contains("<b>11:59</b>", Label(panel, "lblMode").Text);
                    panel.ApplyEmulatorState(new KKMStateChangedEventArgs(Kkm(Mode.Autonomous, now.AddHours(-72.5))));
                    Assert.Contains("касса заблокирована", Label(panel, "lblMode").Text);
                    // One hour in leaves 71 hours, so only the mode name is shown, with no
                    // countdown.
                    panel.ApplyEmulatorState(new KKMStateChangedEventArgs(Kkm(Mode.Autonomous, now.AddHours(-1))));
                    Assert.Equal("автономный", Label(panel, "lblMode").Text);
                    panel.ApplyEmulatorState(new KKMStateChangedEventArgs(Kkm(Mode.Lock, now)));
                    Assert.Equal("блокировка", Label(panel, "lblMode").Text);

                    // A registration without an OFD code still shows the mode and the shift.
                    panel.ApplyEmulatorState(new InitializedStateChangedEventArgs(Kkm(Mode.Normal, now, null), Shift(now.AddHours(-2), null)));
                    Assert.Equal("нормальный", Label(panel, "lblMode").Text);
                    Assert.Equal("открыта, 24 часа не кончились", Label(panel, "lblWorkSession").Text);
                }
            });
        }

        [Fact]
        public void ClickOnCashDeskCodeRnmOrSerialNumberCopiesIt()
        {
            Ui.Run(() =>
            {
                using (var form = new Form())
                {
                    var panel = new InformationControl();
                    form.Controls.Add(panel);
                    form.Show();
                    panel.ApplyEmulatorState(new KKMStateChangedEventArgs(Kkm(Mode.Normal, DateTime.Now)));
                    foreach (var copied in new[] { "lblKKMCashDeskCode=7", "lblRNM=600300000001", "lblSerialNumber=SN-600300000001" })
                    {
                        // Each entry is "label name=expected text". The label's MouseClick handler
                        // gets the label as sender, and the clipboard must then hold the text.
                        var label = copied.Split('=')[0];
                        Ui.Invoke(panel, label + "_MouseClick", Label(panel, label), Click(MouseButtons.Left));
                        Assert.Equal(copied.Split('=')[1], Clipboard.GetText());
                    }
                }
            });
        }

        private static void WithTray(string fiscalMemory, Action<CustomApplicationContext, WorkFolder> body, params string[] settings)
        {
            // The pairs are applied before the context is built. The finally block resets them
            // even when Ui.Run throws.
            Config.Use(settings);
            try
            {
                Ui.Run(() =>
                {
                    using (var folder = new WorkFolder(fiscalMemory))
                    {
                        Assert.NotNull(Fsc.DataFolder); // starts the FSC stand-in
                        var context = new CustomApplicationContext();
                        try
                        {
                            body(context, folder);
                        }
                        finally
                        {
                            // Mono's NotifyIcon(IContainer) does not join the container: dispose it here, not in a finalizer.
                            Ui.Field<NotifyIcon>(context, "notifyIcon").Dispose();
                            context.Dispose();
                        }
                    }
                });
            }
            finally
            {
                Config.Use();
            }
        }

        private static void Restart(CustomApplicationContext context, WorkFolder folder, string fiscalMemory)
        {
            Ui.Invoke(context, "tsmiStopItem_Click", null, null);
            // The new fiscal memory is written between stop and start, so the next start reads it.
            File.WriteAllText(folder.Data("FiscalMemory.db"), fiscalMemory);
            Ui.Invoke(context, "tsmiStartItem_Click", null, null);
        }

        private static string Memory(bool shiftOpen)
        {
            // The "s" format writes the local time as yyyy-MM-ddTHH:mm:ss. The mode change and the
            // shift opening both get this time, and a closed shift also closes at it.
            var now = DateTime.Now.ToString("s");
            return "<FiscalMemory><KKMInfo><RNM>600300000001</RNM><SerialNumber>SN-600300000001</SerialNumber><TaxPayer>ТОО Тест</TaxPayer>" +
                   "<CashDeskCode>7</CashDeskCode><OFDType>KTC</OFDType><AllowedOfflinePeriod>72</AllowedOfflinePeriod><Mode>Normal</Mode>" +
                   "<ModeChangedDateTime>" + now + "</ModeChangedDateTime></KKMInfo><WorkSession><Number>1</Number><OpeningDateTime>" + now +
                   "</OpeningDateTime>" + (shiftOpen ? "" : "<ClosureDateTime>" + now + "</ClosureDateTime>") + "</WorkSession></FiscalMemory>";
        }

        /// <summary>
        /// ofdType defaults to "KTC" and may be passed as null for a registration without an OFD
        /// code.
        /// </summary>
        private static KKMState Kkm(Mode mode, DateTime modeChanged, string ofdType = "KTC")
        {
            return new KKMState(new KKMInfo
            {
                RNM = "600300000001", SerialNumber = "SN-600300000001", TaxPayer = "ТОО Тест", CashDeskCode = "7",
                OFDType = ofdType, AllowedOfflinePeriod = 72, Mode = mode, ModeChangedDateTime = modeChanged
            });
        }

        private static WorkSessionState Shift(DateTime opened, DateTime? closed)
        {
            return new WorkSessionState(new WorkSession { Number = 1, OpeningDateTime = opened, ClosureDateTime = closed });
        }

        private static MouseEventArgs Click(MouseButtons button)
        {
            // One left or right click at (0, 0) with no wheel delta.
            return new MouseEventArgs(button, 1, 0, 0, 0);
        }

        private static ApplicationState State(CustomApplicationContext context)
        {
            // ApplicationManager is a nonpublic instance property of the context, so it is read
            // through reflection.
            var property = typeof(CustomApplicationContext).GetProperty("ApplicationManager", BindingFlags.Instance | BindingFlags.NonPublic);
            return ((ApplicationManager) property.GetValue(context)).CurrentState;
        }

        private static ToolStripItem Item(CustomApplicationContext context, string name)
        {
            return Ui.Field<ToolStripItem>(context, name);
        }

        private static string Hint(CustomApplicationContext context)
        {
            return Ui.Field<ExtendedLabelControl>(context, "deinitializeUnavailableControl").Text.Replace("<br>", " ");
        }

        private static LabelControl Label(InformationControl panel, string name)
        {
            return Ui.Field<LabelControl>(panel, name);
        }

        private static int Colour(string resource)
        {
            // The Resources class is found by name in the program's assembly, and its icons are
            // static nonpublic properties.
            var resources = typeof(Program).Assembly.GetType("com.aldalin.neofiscaldriver.NeoFiscalDriver.Properties.Resources");
            return Colour((Icon) resources.GetProperty(resource, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
        }

        private static int Colour(Icon icon)
        {
            // Two icons count as the same colour when their ARGB values at pixel (8, 8) match.
            using (var bitmap = icon.ToBitmap())
                return bitmap.GetPixel(8, 8).ToArgb();
        }
    }
}
