/*
 * Tests the service mode. One test starts a ServiceApplicationManager and calls IFRService over a
 * basic HTTP binding at the configured address, and fetches its WSDL, both before and after Stop.
 * Another checks that a failed start inside a running message loop ends in the error state without
 * Application.Exit closing the window. A third checks the tray context's information panel and its
 * Stop and Start items. Each test runs its body through Ui.Run inside a WorkFolder holding the
 * fiscal memory XML below, and Dispose calls Config.Use with no pairs once a test ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using com.aldalin.neofiscaldriver.ApplicationCommons.Application.States;
using com.aldalin.neofiscaldriver.FRServiceContracts.Classes;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Domain;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings;
using Xunit;

namespace NeoFiscalDriver.Tests
{
    public class ServiceModeTests : IDisposable
    {
        /// <summary>
        /// An initialized register in Normal mode; the first test expects its RNM back from
        /// GetKKMState.
        /// </summary>
        private const string FiscalMemory = @"<FiscalMemory><KKMInfo><RNM>600400000017</RNM><SerialNumber>SN-17</SerialNumber><TaxPayer/><CashDeskCode/>
<OFDType>KTC</OFDType><AllowedOfflinePeriod>72</AllowedOfflinePeriod><Mode>Normal</Mode><ModeChangedDateTime>2026-12-14T09:00:00</ModeChangedDateTime></KKMInfo></FiscalMemory>";

        public void Dispose()
        {
            Config.Use();
        }

        // The client runs off the UI thread, which keeps pumping messages meanwhile.
        private static T OffThread<T>(Func<T> call)
        {
            // Task.Run puts the call on a pool thread. GetAwaiter().GetResult() rethrows the
            // call's own exception rather than an AggregateException, which lets
            // ThrowsAny<CommunicationException> see it.
            var task = Task.Run(call);
            Ui.WaitFor(() => task.IsCompleted, 30000);
            return task.GetAwaiter().GetResult();
        }

        private static string Get(string url)
        {
            // A plain GET, used here to read the service metadata.
            var request = (HttpWebRequest) WebRequest.Create(url);
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        [Fact]
        public void StartedServiceAnswersWithTheRegisterAndItsWsdlUntilStopped()
        {
            Config.Use();
            // The address is read after Config.Use so it comes from the configuration this test
            // set up.
            var address = ApplicationSettings.Default.ApplicationModeServiceAddress;
            Ui.Run(() =>
            {
                using (new WorkFolder(FiscalMemory))
                using (var manager = new ServiceApplicationManager())
                {
                    manager.Start();
                    Assert.Equal(ApplicationState.Started, manager.CurrentState);
                    // One factory serves calls both before and after Stop, and each call opens a
                    // new channel.
                    var factory = new ChannelFactory<IFRService>(new BasicHttpBinding(), address);
                    Assert.Equal("600400000017", OffThread(() => factory.CreateChannel().GetKKMState().RNM));
                    Assert.Contains("wsdl:definitions", OffThread(() => Get(address + "?wsdl")));

                    manager.Stop();
                    Assert.Equal(ApplicationState.Stopped, manager.CurrentState);
                    // Once the service is stopped, nothing answers at the address, so the call
                    // fails. ThrowsAny also accepts types derived from CommunicationException.
                    Assert.ThrowsAny<CommunicationException>(() => OffThread(() => factory.CreateChannel().GetKKMState()));
                    // Abort releases the factory without a graceful close, and it does not throw
                    // after the failed call.
                    factory.Abort();
                }
            });
        }

        [Fact]
        public void FailedStartEndsInTheErrorStateWithoutExiting()
        {
            // The baud rate value makes the start fail. ExitOnError set to false is the case under
            // test.
            Config.Use("DeviceConfiguration.BaudRate", "12345", "Application.Mode.Service.ExitOnError", "false");
            Ui.Run(() =>
            {
                using (new WorkFolder(FiscalMemory))
                using (var manager = new ServiceApplicationManager())
                using (var witness = new Form())
                using (var guard = new Timer { Interval = 20000 })
                {
                    // Started inside the message loop, where Application.Exit would close the window with ApplicationExitCall.
                    var reason = CloseReason.None;
                    // BeginInvoke posts Start to the queue, so it runs after Shown returns and
                    // inside the loop of Application.Run.
                    witness.Shown += delegate { witness.BeginInvoke((Action) manager.Start); };
                    witness.FormClosed += (sender, e) => reason = e.CloseReason;
                    manager.StateChanged += delegate
                    {
                        // Reaching the error state closes the window, which ends Application.Run
                        // and lets the assertions run.
                        if (manager.CurrentState == ApplicationState.ErrorOccured) witness.Close();
                    };
                    // The 20-second guard closes the window anyway so the test cannot hang. If the
                    // error state never came, the assertion below then fails.
                    guard.Tick += delegate { witness.Close(); };
                    guard.Start();
                    Application.Run(witness);
                    Assert.Equal(ApplicationState.ErrorOccured, manager.CurrentState);
                    // Any close reason other than ApplicationExitCall shows the manager did not
                    // call Application.Exit when the start failed.
                    Assert.NotEqual(CloseReason.ApplicationExitCall, reason);
                }
            });
        }

        [Fact]
        public void TrayShowsTheWholePanelAndOffersStopWhileTheServiceRunsAndStartOnceStopped()
        {
            Config.Use();
            Ui.Run(() =>
            {
                using (new WorkFolder(FiscalMemory))
                using (var context = new ServiceApplicationContext())
                {
                    // The rows of an initialized register make the panel taller than at its first layout.
                    var panel = Ui.Field<ToolStripControlHost>(context, "tschInformationItem");
                    // The condition holds once a control named lblRNM under the hosted panel shows
                    // the register number from fiscal memory.
                    Ui.WaitFor(() => Ui.All(panel.Control).Any(c => c.Name == "lblRNM" && c.Text == "600400000017"));
                    // Laying the menu out again makes the host take the panel's new size, which
                    // the next assertion compares.
                    Ui.Field<ContextMenuStrip>(context, "contextMenuStrip").PerformLayout();
                    Assert.Equal(panel.Size, panel.Control.Size);

                    var start = Ui.Field<ToolStripMenuItem>(context, "tsmiStartItem");
                    var stop = Ui.Field<ToolStripMenuItem>(context, "tsmiStopItem");
                    // Right after the register appears, Stop is offered and Start is hidden.
                    Assert.True(stop.Available && !start.Available);
                    // The handler is called by name with a null sender and null event args.
                    Ui.Invoke(context, "tsmiStopItem_Click", null, null);
                    Assert.True(start.Available && !stop.Available);
                }
            });
        }
    }
}
