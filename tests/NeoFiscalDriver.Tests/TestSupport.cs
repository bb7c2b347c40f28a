using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using com.aldalin.neofiscal.Commons.Localization;
using com.aldalin.neofiscaldriver.FRCore.Classes.Helpers.Mutexes;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Localization;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings;

namespace NeoFiscalDriver.Tests
{
    /// <summary>
    /// Runs a test body on a thread of its own where Windows Forms installs its message loop
    /// context, as on the program's UI thread, and answers the windows the program opens.
    /// </summary>
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> Bodies = new BlockingCollection<Action>();
        private static Thread thread;

        public static void Run(Action body)
        {
            // Mono's WindowsFormsSynchronizationContext sends to the thread that first used it, so
            // every body runs on one UI thread kept for the whole run.
            lock (Bodies)
            {
                if (thread == null)
                {
                    thread = new Thread(() =>
                    {
                        foreach (var next in Bodies.GetConsumingEnumerable())
                            next();
                    }) { IsBackground = true };
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                }
            }
            Exception error = null;
            var done = new ManualResetEvent(false);
            Bodies.Add(() =>
            {
                try
                {
                    body();
                }
                catch (Exception exception)
                {
                    error = exception;
                }
                finally
                {
                    done.Set();
                }
            });
            if (!done.WaitOne(TimeSpan.FromMinutes(2)))
                throw new TimeoutException("Тест не завершился за две минуты");
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Pumps the message loop until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition, int timeoutMilliseconds = 15000)
        {
            var stopwatch = Stopwatch.StartNew();
            while (!condition())
            {
                if (stopwatch.ElapsedMilliseconds > timeoutMilliseconds)
                    throw new TimeoutException("Условие не выполнилось за " + timeoutMilliseconds + " мс");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Runs the action while a timer on the same thread offers each visible window to the
        /// handler, so the modal windows the action opens (message boxes, dialogs) are answered.
        /// </summary>
        public static void Answering(Action action, Func<Form, bool> handler)
        {
            var handled = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += delegate
            {
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.Visible && form.IsHandleCreated && !handled.Contains(form))
                    {
                        // The answer runs after the tick returns, so a dialog it opens gets its own turn.
                        var current = form;
                        if (handler(current))
                            handled.Add(current);
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
        }

        /// <summary>Runs the action, answers the message box it shows with OK and returns its text.</summary>
        public static string Message(Action action)
        {
            string message = null;
            Answering(action, box =>
            {
                message = MessageText(box);
                if (message == null) return false;
                Click(box, "OK");
                return true;
            });
            return message;
        }

        /// <summary>The text of a message box, or null for any other window.</summary>
        public static string MessageText(Form form)
        {
            var field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field == null ? null : (string) field.GetValue(form);
        }

        /// <summary>Clicks the button with the given text, after the current message is handled.</summary>
        public static void Click(Control parent, string text)
        {
            var button = All(parent).FirstOrDefault(x => (x is Button || x is IButtonControl) && x.Text == text);
            if (button == null)
                throw new InvalidOperationException("Нет кнопки \"" + text + "\" в окне \"" + parent.Text + "\"");
            parent.BeginInvoke((Action) (() => ((IButtonControl) button).PerformClick()));
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (var child in All(control))
                    yield return child;
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T) owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static void Invoke(object owner, string method, params object[] arguments)
        {
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static).Invoke(owner, arguments);
        }
    }

    /// <summary>
    /// A working folder with Data\ made current, as ApplicationUtils.FixCurrentDirectory makes the
    /// program's folder current; the fiscal memory and the printer file live in it.
    /// </summary>
    internal sealed class WorkFolder : IDisposable
    {
        private readonly string previous = Directory.GetCurrentDirectory();

        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "nfd-test-" + Guid.NewGuid().ToString("N"));

        static WorkFolder()
        {
            // Program.Main assigns the lock name provider and loads the localization before any context starts.
            NFDMutexManager.AssignBaseMutexNameProvider(() => "NeoFiscalDriver.Tests");
            ApplicationLocalizationConfiguration.Configure(LocalizationContexts.ApplicationLocalizationContext.LocalizationManager);
        }

        public WorkFolder(string fiscalMemory = null)
        {
            Directory.CreateDirectory(System.IO.Path.Combine(Path, "Data"));
            Directory.SetCurrentDirectory(Path);
            if (fiscalMemory != null)
                File.WriteAllText(Data("FiscalMemory.db"), fiscalMemory);
        }

        public string Data(string name)
        {
            return System.IO.Path.Combine(Path, "Data", name);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previous);
            try
            {
                Directory.Delete(Path, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// ApplicationSettings.Default reads the test assembly's configuration file; the tests'
    /// App.config holds what the program's App.config holds, and Use puts a test's own values over it.
    /// </summary>
    internal static class Config
    {
        private static Dictionary<string, string> baseline;

        public static void Use(params string[] keyValues)
        {
            var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var settings = configuration.AppSettings.Settings;
            if (baseline == null)
                baseline = settings.AllKeys.ToDictionary(x => x, x => settings[x].Value);
            settings.Clear();
            foreach (var pair in baseline)
                settings.Add(pair.Key, pair.Value);
            for (var i = 0; i < keyValues.Length; i += 2)
            {
                settings.Remove(keyValues[i]);
                if (keyValues[i + 1] != null)
                    settings.Add(keyValues[i], keyValues[i + 1]);
            }
            configuration.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
            ApplicationSettings.Deinitialize();
        }

        public static string Read(string key)
        {
            var setting = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[key];
            return setting == null ? null : setting.Value;
        }
    }

    /// <summary>
    /// The fiscalization service stand-in, started once in this process on its loopback address
    /// (the tests' App.config points FiscalizationConfiguration.FSCServiceUrl at it).
    /// </summary>
    internal static class Fsc
    {
        public const string Url = "http://127.0.0.1:18087/fsc/";

        private static string dataFolder;

        public static string DataFolder
        {
            get
            {
                if (dataFolder == null)
                {
                    var folder = Path.Combine(Path.GetTempPath(), "nfd-fsc-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(Path.Combine(folder, "tokens"));
                    new Thread(() => FscServer.Program.Main(new[] { Url, folder })) { IsBackground = true }.Start();
                    Thread.Sleep(300);
                    dataFolder = folder;
                }
                return dataFolder;
            }
        }

        /// <summary>Writes a registration under a new token and returns the token.</summary>
        public static string Register(string rnm)
        {
            var token = "T-" + Guid.NewGuid().ToString("N");
            File.WriteAllLines(Path.Combine(DataFolder, "tokens", token + ".txt"), new[]
            {
                "RNM=" + rnm, "SerialNumber=SN-" + rnm, "TaxPayer=ТОО \"Тест\"", "BIN=123456789012", "Taxation=ОУР",
                "Department=1", "CashDeskCode=7", "Address=г. Алматы, ул. Абая, 1", "ShortAddress=Абая 1", "OFDType=KTC"
            });
            return token;
        }

        public static void Settings(params string[] lines)
        {
            var path = Path.Combine(DataFolder, "settings.txt");
            if (lines.Length == 0)
                File.Delete(path);
            else
                File.WriteAllLines(path, lines);
        }
    }

    /// <summary>The program's log messages (NLog) since the last Clear, beside the NLog.config files.</summary>
    internal static class Logged
    {
        private static NLog.Targets.MemoryTarget target;

        public static void Clear()
        {
            if (target == null)
            {
                target = new NLog.Targets.MemoryTarget { Layout = "${message}" };
                var configuration = NLog.LogManager.Configuration ?? new NLog.Config.LoggingConfiguration();
                configuration.AddRuleForAllLevels(target);
                NLog.LogManager.Configuration = configuration;
            }
            target.Logs.Clear();
        }

        public static bool Contains(string text)
        {
            return target.Logs.Any(x => x.Contains(text));
        }
    }
}
