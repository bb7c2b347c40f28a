/*
 * Checks DeinitializationHelper.PerformDeinitialization against a register whose only work session
 * is closed. The Deinitialize helper collects every box text so each test can assert the exact
 * dialogue. On a running ApplicationManager, deinitialization stops the manager and resets fiscal
 * memory. Three cases must return false and leave FiscalMemory.db unchanged: a declined question,
 * a queued offline ticket and an open session.
 */
using System.Collections.Generic;
using System.IO;
using com.aldalin.neofiscaldriver.ApplicationCommons.Application.States;
using com.aldalin.neofiscaldriver.FRCore.Properties;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Domain;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Helpers;
using Xunit;

namespace NeoFiscalDriver.Tests
{
    public class DeinitializationTests
    {
        private const string KKM = "<KKMInfo><RNM>600200000001</RNM><SerialNumber>SN-2</SerialNumber><OFDType>KTC</OFDType><AllowedOfflinePeriod>72</AllowedOfflinePeriod><Mode>Normal</Mode></KKMInfo>";
        /// <summary>
        /// Both an opening and a closure time make this session closed, so the open-session refusal
        /// does not apply here. The later cases build their variants from this string with Replace.
        /// </summary>
        private const string Closed = "<FiscalMemory>" + KKM + "<WorkSession><Number>2</Number><OpeningDateTime>2026-12-14T09:00:00</OpeningDateTime><ClosureDateTime>2026-12-14T21:00:00</ClosureDateTime></WorkSession></FiscalMemory>";

        [Fact]
        public void RunningDriverIsStoppedAndFiscalMemoryReset()
        {
            Ui.Run(() =>
            {
                using (var folder = new WorkFolder(Closed))
                using (var manager = new ApplicationManager())
                {
                    // Without an FSC address the driver does not synchronize, so nothing else writes fiscal memory.
                    Config.Use("FiscalizationConfiguration.FSCServiceUrl", null);
                    manager.Start();
                    Config.Use();
                    Assert.True(manager.CurrentState.Started());

                    var messages = new List<string>();
                    Assert.True(Deinitialize(manager, "Yes", messages));
                    // For a started manager the question warns that the work will stop, and a
                    // second box confirms success.
                    Assert.Equal(new[] { "Выполнить деинициализацию, потребуется остановка работы?", "Деинициализация выполнена успешно" }, messages);
                    Assert.True(manager.CurrentState.Stopped());
                    // The database must end up identical, byte for byte, to the FiscalMemory
                    // resource.
                    Assert.Equal(Resources.FiscalMemory, File.ReadAllBytes(folder.Data("FiscalMemory.db")));
                }
            });
        }

        [Fact]
        public void RefusedWhenDeclinedWhileOfflineOperationsWaitOrTheShiftIsOpen()
        {
            Ui.Run(() =>
            {
                using (var folder = new WorkFolder(Closed))
                {
                    // This manager is never started, so its question carries no stop warning.
                    var stopped = new ApplicationManager();
                    var messages = new List<string>();
                    Assert.False(Deinitialize(stopped, "No", messages));
                    Assert.Equal(new[] { "Выполнить деинициализацию?" }, messages);
                    Assert.Equal(Closed, File.ReadAllText(folder.Data("FiscalMemory.db")));

                    var queued = Closed.Replace("</FiscalMemory>", "<SyncQueue><Ticket><CreatedDateTime>2026-12-14T10:00:00</CreatedDateTime><DocumentNumber>16</DocumentNumber></Ticket></SyncQueue></FiscalMemory>");
                    File.WriteAllText(folder.Data("FiscalMemory.db"), queued);
                    messages.Clear();
                    // Index 0 is the question answered "Yes"; index 1 is the refusal caused by the
                    // single SyncQueue ticket.
                    Assert.False(Deinitialize(stopped, "Yes", messages));
                    Assert.Equal("Невозможно выполнить деинициализацию, имеются автономные операции", messages[1]);
                    Assert.Equal(queued, File.ReadAllText(folder.Data("FiscalMemory.db")));

                    // Removing ClosureDateTime leaves the session open, which is refused even
                    // though no ticket is queued.
                    var open = Closed.Replace("<ClosureDateTime>2026-12-14T21:00:00</ClosureDateTime>", "");
                    File.WriteAllText(folder.Data("FiscalMemory.db"), open);
                    messages.Clear();
                    Assert.False(Deinitialize(stopped, "Yes", messages));
                    Assert.Equal("Невозможно выполнить деинициализацию, смена не закрыта", messages[1]);
                    Assert.Equal(open, File.ReadAllText(folder.Data("FiscalMemory.db")));
                }
            });
        }

        /// <summary>Answers the confirmation question with the answer and the other messages with OK.</summary>
        private static bool Deinitialize(IApplicationManager manager, string answer, List<string> messages)
        {
            var result = false;
            // A window with no message text is left alone and gets false. A text ending in "?" is
            // treated as the question and gets the given answer; every other text gets "OK".
            Ui.Answering(() => result = DeinitializationHelper.PerformDeinitialization(manager), box =>
            {
                var text = Ui.MessageText(box);
                if (text == null) return false;
                messages.Add(text);
                Ui.Click(box, text.EndsWith("?") ? answer : "OK");
                return true;
            });
            return result;
        }
    }
}
