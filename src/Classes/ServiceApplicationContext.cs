/*
 * Runs the application as a tray icon with a context menu and no main window. The constructor
 * builds the menu and icon, subscribes to the ServiceApplicationManager's state and emulator
 * events, and starts the manager. Service state changes switch the icon, tooltip and the start,
 * stop and tool items. Emulator events are marshalled to the UI thread and folded into a
 * ContextMenuStripContext kept in the menu's Tag, which decides whether the
 * initialization-dependent items and the deinitialize entry appear. Menu clicks open four tool
 * forms, each kept to one instance until closed, and ExitThreadCore closes them, stops the manager
 * and hides the icon.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args;
using com.aldalin.neofiscaldriver.FRServiceContracts;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.Enums;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Helpers;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms.UserControls;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Domain;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings;
using com.aldalin.neofiscaldriver.ApplicationCommons.Application;
using com.aldalin.neofiscaldriver.ApplicationCommons.Application.States;

using com.aldalin.neofiscal.Commons.Logging;
using com.aldalin.neofiscal.Commons.Helpers.CommonObjects;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Properties;

using Timer = System.Windows.Forms.Timer;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes
{
    /// <summary>
    /// No MainForm is set, so closing the tool forms never ends the message loop; only ExitThread,
    /// reached from the Exit item, does.
    /// </summary>
    public class ServiceApplicationContext : ApplicationContext
    {
        /// <summary>
        /// Captured after InitializeComponents, because creating the first WinForms control
        /// installs a WindowsFormsSynchronizationContext on the thread by default. Emulator events
        /// raised on other threads are replayed onto this thread through it.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext;
        /// <summary>
        /// Owns the service lifecycle; stopped in ExitThreadCore and disposed in Dispose.
        /// </summary>
        private ServiceApplicationManager ApplicationManager { get; set; }

        /// <summary>
        /// Each tool form field is null while that form is not open; the form's Closed handler
        /// resets it so the next menu click creates a fresh instance.
        /// </summary>
        private SettingsForm settingsForm;
        private PrintDocumentCopyForm printDocumentCopyForm;
        private PrintZReportCopyForm printZReportCopyForm;
        private LoadFromDeviceForm loadFromDeviceForm;

        /// <summary>
        /// Menu header that hosts InformationControl, which shows both the service state text and
        /// the emulator state.
        /// </summary>
        private ToolStripControlHost tschInformationItem;
        private InformationControl informationControl;

        private ToolStripSeparator tssMenuTitleSeparator;

        private ToolStripMenuItem tsmiStartItem;
        private ToolStripMenuItem tsmiStopItem;
        private ToolStripSeparator tssExecutionBlockSeparator;
        private ToolStripMenuItem tsmiOpenLogFolderItem;
        private ToolStripMenuItem tsmiSettingsItem;
        private ToolStripMenuItem tsmiPrintDocumentCopyItem;
        private ToolStripMenuItem tsmiPrintZReportCopyItem;
        private ToolStripSeparator tssExitBlockSeparator;
        private ToolStripMenuItem tsmiExitItem;
        private ToolStripMenuItem tsmiLoadFromDeviceItem;
        private ToolStripMenuItem tsmiDeinitializeItem;

        /// <summary>
        /// Shown in place of the deinitialize item when deinitialization is not allowed; its text
        /// names the blocking reason.
        /// </summary>
        private ExtendedLabelControl deinitializeUnavailableControl;
        private ToolStripControlHost tschDeinitializeUnavailableItem;

        #region Components

        /// <summary>
        /// Owns notifyIcon and mouseClickTimer so that disposing it releases both; the context menu
        /// is not added to it.
        /// </summary>
        private IContainer components = null;
        private ContextMenuStrip contextMenuStrip;
        private NotifyIcon notifyIcon;
        /// <summary>
        /// Delays the single-click action so that a double click can cancel it before it runs.
        /// </summary>
        private Timer mouseClickTimer;

        #endregion

        public ServiceApplicationContext()
        {
            InitializeComponents();

            synchronizationContext = SynchronizationContext.Current;

            // Example: with a 500 ms double-click time, a left click starts the timer, and a
            // second click within 500 ms reaches the double-click handler, which stops the timer
            // before Tick, so the toggle never runs.
            mouseClickTimer.Interval = SystemInformation.DoubleClickTime;

            ApplicationManager = new ServiceApplicationManager();
            ApplicationManager.StateChanged += ApplicationManager_OnStateChanged;
            ApplicationManager.EmulatorStateChanged += ApplicationManager_OnEmulatorStateChanged;
            // Calls the handler by hand once so the icon, tooltip and item states match the
            // initial state before any event fires; the handler casts its sender, so the manager
            // must be passed.
            ApplicationManager_OnStateChanged(ApplicationManager, EventArgs.Empty);

            // Started only after both subscriptions, so any state change raised by Start reaches
            // the handlers above.
            ApplicationManager.Start();
        }

        #region Events

        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // Master switch for icon clicks; when it is off, left clicks and double clicks do
            // nothing, while the context menu still opens through the NotifyIcon itself.
            if (!ApplicationSettings.Default.NotifyIconMouseEvents) return;

            if (e.Button == MouseButtons.Left)
            {
                // Only arms the timer; the actual action waits for Tick so a double click can
                // still cancel it.
                mouseClickTimer.Start();
            }
        }

        private void MouseClickTimerTick(object sender, EventArgs eventArgs)
        {
            // Stopped first so that one click produces at most one toggle.
            mouseClickTimer.Stop();

            // A second setting on top of the master switch; both must be on for a single click to
            // start or stop the service.
            if (ApplicationSettings.Default.NotifyIconMouseClick)
            {
                ToggleApplicationActivity();
            }
        }

        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!ApplicationSettings.Default.NotifyIconMouseEvents) return;

            if (e.Button == MouseButtons.Left)
            {
                // The first click of a double click already armed the timer through MouseClick;
                // stopping it here cancels that pending toggle.
                mouseClickTimer.Stop();

                if (ApplicationSettings.Default.NotifyIconMouseDoubleClick)
                {
                    OpenLogFolder();
                }
            }
        }

        private void tsmiStartItem_Click(object sender, EventArgs e)
        {
            StartApplicationActivity();
        }

        private void tsmiStopItem_Click(object sender, EventArgs e)
        {
            StopApplicationActivity();
        }

        private void tsmiOpenLogFolderItem_Click(object sender, EventArgs e)
        {
            OpenLogFolder();
        }

        private void tsmiSettingsItem_Click(object sender, EventArgs e)
        {
            ShowSettingsForm();
        }

        private void tsmiPrintDocumentCopyItem_Click(object sender, EventArgs e)
        {
            ShowPrintDocumentCopyForm();
        }

        private void tsmiPrintZReportCopyItem_Click(object sender, EventArgs e)
        {
            ShowPrintZReportCopyForm();
        }

        private void tsmiLoadFromDeviceItem_Click(object sender, EventArgs e)
        {
            ShowLoadFromDeviceForm();
        }

        private void tsmiDeinitializeItem_Click(object sender, EventArgs e)
        {
            // The helper reports whether deinitialization took place; the menu is only changed
            // when it did.
            var deinitialized = DeinitializationHelper.PerformDeinitialization(ApplicationManager);

            if (deinitialized)
            {
                // Feeds a synthetic initialization-required event through the same path as manager
                // events. This sets the context's IsInitialized to false and hides the
                // initialization-dependent items at once.
                ApplyEmulatorStateChangesToContextMenuStrip(new InitializationRequiredStateChangedEventArgs(null));
            }
        }

        private void tsmiExitItem_Click(object sender, EventArgs e)
        {
            // ExitThread runs ExitThreadCore below, which does the cleanup before the loop ends.
            ExitThread();
        }

        private void ApplicationManager_OnStateChanged(object sender, EventArgs e)
        {
            // The sender must be the ServiceApplicationManager; the constructor's direct call
            // relies on this.
            var serviceApplicationManager = (ServiceApplicationManager)sender;
            var currentState = serviceApplicationManager.CurrentState;
            Log.Info("Обнаружили изменение состояния работы сервиса - новое состояние: ({0}) {1}", 
                currentState.Code() ?? "NULL", 
                currentState.Description() ?? "NULL");

            var description = ApplicationInfo<Program>.ApplicationDescription;
            var stateText = currentState.Description() ?? "статус не известен";

            var icon = GetApplicationIcon(currentState);
            notifyIcon.Icon = icon;
            // The text is a description cut by Truncate at 27, a line break and the state text,
            // and the whole is cut at 63. That value is the NotifyIcon.Text length limit on .NET
            // Framework, where longer text throws.
            notifyIcon.Text = "{0}{1}{2}".FillWith(
                description.Truncate(27, "..."), 
                Environment.NewLine, 
                stateText).Truncate(63, "...");

            // The balloon, with a 5000 ms timeout, appears only for the error state; other
            // transitions change just the icon and tooltip.
            if (currentState == ApplicationState.ErrorOccured)
            {
                notifyIcon.ShowBalloonTip(5000, 
                    currentState.Description,
                    "Во время работы сервиса возникла ошибка - подробности см. в error логе сервиса.", 
                    ToolTipIcon.Error);
            }

            informationControl.ApplyApplicationState(stateText);

            // Start and Stop follow the state checks, so a state that is neither stopped nor
            // started hides both. Settings can be edited only while stopped, and the device tools
            // work only while started.
            tsmiStartItem.Visible = currentState.Stopped();
            tsmiStopItem.Visible = currentState.Started();
            tsmiSettingsItem.Enabled = currentState.Stopped();
            tsmiPrintDocumentCopyItem.Enabled = currentState.Started();
            tsmiPrintZReportCopyItem.Enabled = currentState.Started();
            tsmiLoadFromDeviceItem.Enabled = currentState.Started();
            
            // Item visibility and enabled flags changed above, so the menu is laid out again to
            // resize.
            contextMenuStrip.PerformLayout();
        }

        private void ApplicationManager_OnEmulatorStateChanged(BaseStateChangedEventArgs e)
        {
            // Send blocks the raising thread until the update finishes on the UI thread.
            // Exceptions are caught inside the delegate, so they are logged here instead of
            // propagating back through Send into the raising thread.
            synchronizationContext.Send(stateObject =>
            {
                try
                {
                    ApplyEmulatorStateChangesToContextMenuStrip((BaseStateChangedEventArgs) stateObject);
                }
                catch (Exception exception)
                {
                    Log.Error("Не удалось обработать изменение состояния. Ошибка: {0}", exception);
                }
            }, e);            
        }

        /// <summary>
        /// Корректирует состояние меню контекста работы сервиса с учетом изменения состояния 
        /// виртуального устройства
        /// </summary>
        private void ApplyEmulatorStateChangesToContextMenuStrip(BaseStateChangedEventArgs e)
        {
            informationControl.ApplyEmulatorState(e);

            // The context lives in the menu's Tag across calls and is created on the first event.
            // Its flags therefore accumulate, and an event that reports only part of the state
            // keeps the other flags from earlier events.
            var context = contextMenuStrip.Tag as ContextMenuStripContext;
            if (context == null)
            {
                context = new ContextMenuStripContext();
                contextMenuStrip.Tag = context;
            }

            context.UpdateWith(e);

            // These four items follow initialization. The deinitialize item is refined below into
            // either itself or the unavailable label.
            tsmiPrintDocumentCopyItem.Visible = context.IsInitialized;
            tsmiPrintZReportCopyItem.Visible = context.IsInitialized;
            tsmiLoadFromDeviceItem.Visible = context.IsInitialized;
            tsmiDeinitializeItem.Visible = context.IsInitialized;

            if (!context.IsInitialized) return;
            
            if (context.CanDeinitialize)
            {
                tsmiDeinitializeItem.Visible = true;
                tschDeinitializeUnavailableItem.Visible = false;
            }
            else
            {
                tsmiDeinitializeItem.Visible = false;
                tschDeinitializeUnavailableItem.Visible = true;

                // IsInitialized is true here, so CanDeinitialize is false only when the session is
                // open or the device mode is not online. One of these two texts is therefore
                // always set, and an open session wins when both hold.
                if (!context.IsWorkSessionClosed)
                {
                    deinitializeUnavailableControl.Text = "Выполнить деинициализацию (текущая <b>смена открыта</b>, действие невозможно)";
                }
                else if (!context.IsKKMOnline)
                {
                    deinitializeUnavailableControl.Text = "Выполнить деинициализацию (текущий <b>режим работы автономный</b>, действие невозможно)";
                }
            }
        }

        /// <summary>
        /// The checks run in order: started, then error, then stopped. A non-null state matching
        /// none of them throws NotSupportedException out of the state handler, which also covers
        /// the constructor's first call.
        /// </summary>
        private Icon GetApplicationIcon(ApplicationState currentState)
        {
            if (currentState == null) return Resources.DefaultIcon;
            if (currentState.Started()) return Resources.StartedState;
            if (currentState.ErrorOccured()) return Resources.ErrorOccuredState;
            if (currentState.Stopped()) return Resources.StopedState;

            throw new NotSupportedException();
        }

        private void ToggleApplicationActivity()
        {
            // Only Started is checked, so every other state, including an error, leads to a start.
            if (ApplicationManager.CurrentState.Started())
            {
                StopApplicationActivity();
            }
            else
            {
                StartApplicationActivity();
            }
        }

        private void StartApplicationActivity()
        {
            Log.Info("Запускаем активность сервиса");

            ApplicationManager.Start();
        }

        private void StopApplicationActivity()
        {
            Log.Info("Завершаем активность сервиса");

            ApplicationManager.Stop();
        }

        /// <summary>
        /// Отрывает директорию, в которую пишутся логи - извлекает директорию из конфигурации 
        /// логгера
        /// </summary>
        private void OpenLogFolder()
        {
            // Finds the log directory from the live NLog configuration. It takes the rules that
            // enable the Info level and their FileTargets, then renders each file name layout with
            // an event stamped now, so date-based paths resolve to the current one. The directory
            // of the first result is used. Any failure is shown in a message box and logged
            // instead of propagating into the menu or click handler.
            try
            {
                var loggingConfiguration = NLog.LogManager.Configuration;
                var rulesForInfoMessages =
                    loggingConfiguration.LoggingRules.Where(x => x.Levels.Contains(NLog.LogLevel.Info));
                var fileTargets = rulesForInfoMessages.SelectMany(x => x.Targets).OfType<NLog.Targets.FileTarget>();
                var fileNames =
                    fileTargets.Select(x => x.FileName.Render(new NLog.LogEventInfo {TimeStamp = DateTime.Now}));
                var directoryPath = fileNames.Select(Path.GetDirectoryName).FirstOrDefault();

                // The directory is created if needed so it can be opened even before anything has
                // been logged there.
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                // Passing a directory path to Process.Start opens it through the shell, so it
                // appears in a file explorer window.
                System.Diagnostics.Process.Start(directoryPath);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Не можем открыть директорию логирования",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Log.Error(exception);
            }
        }

        /// <summary>
        /// If no settings form is open, one is created, hooked to Closed and shown. Otherwise the
        /// existing form is only activated and brought to front. The print and load forms below
        /// follow the same pattern.
        /// </summary>
        private void ShowSettingsForm()
        {
            if (settingsForm == null)
            {
                settingsForm = new SettingsForm();
                settingsForm.Closed += settingsForm_Closed;
                settingsForm.Show();
            }

            settingsForm.Activate();
        }

        private void settingsForm_Closed(object sender, EventArgs e)
        {
            // Clearing the field lets the next call create a new form instead of activating a
            // closed one.
            settingsForm = null;
        }

        private void ShowPrintDocumentCopyForm()
        {
            if (printDocumentCopyForm == null)
            {
                printDocumentCopyForm = new PrintDocumentCopyForm();
                printDocumentCopyForm.Closed += printDocumentCopyForm_Closed;
                printDocumentCopyForm.Show();
            }

            printDocumentCopyForm.Activate();
        }

        private void printDocumentCopyForm_Closed(object sender, EventArgs e)
        {
            printDocumentCopyForm = null;
        }

        private void ShowPrintZReportCopyForm()
        {
            if (printZReportCopyForm == null)
            {
                printZReportCopyForm = new PrintZReportCopyForm();
                printZReportCopyForm.Closed += printZReportCopyForm_Closed;
                printZReportCopyForm.Show();
            }

            printZReportCopyForm.Activate();
        }

        private void printZReportCopyForm_Closed(object sender, EventArgs e)
        {
            printZReportCopyForm = null;
        }

        private void ShowLoadFromDeviceForm()
        {
            if (loadFromDeviceForm == null)
            {
                loadFromDeviceForm = new LoadFromDeviceForm();
                loadFromDeviceForm.Closed += loadFromDeviceForm_Closed;
                loadFromDeviceForm.Show();
            }

            loadFromDeviceForm.Activate();
        }

        private void loadFromDeviceForm_Closed(object sender, EventArgs eventArgs)
        {
            loadFromDeviceForm = null;
        }

        #endregion

        /// <summary>
        /// Open forms are closed first, and their Closed handlers clear their fields. Then the
        /// manager is stopped. The icon is hidden explicitly so it does not linger in the tray
        /// after the process ends. The base call then ends the message loop.
        /// </summary>
        protected override void ExitThreadCore()
        {
            if (settingsForm != null)
            {
                settingsForm.Close();
            }

            if (printDocumentCopyForm != null)
            {
                printDocumentCopyForm.Close();
            }

            if (printZReportCopyForm != null)
            {
                printZReportCopyForm.Close();
            }

            if (loadFromDeviceForm != null)
            {
                loadFromDeviceForm.Close();
            }

            ApplicationManager.Stop();

            notifyIcon.Visible = false;

            base.ExitThreadCore();
        }

        #region Components Handling

        /// <summary>
        /// Disposing components releases the NotifyIcon and the click timer; the manager is
        /// disposed after them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (ApplicationManager != null)
                {
                    ApplicationManager.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every menu item and hooks its handler. The order of the Items.Add calls at the
        /// end fixes the menu layout.
        /// </summary>
        private void InitializeComponents()
        {
            components = new System.ComponentModel.Container();
            
            informationControl = new InformationControl();
            // The information control is wrapped in a host so a plain control can sit inside the
            // menu as its first row.
            tschInformationItem = new CustomToolStripControlHost(informationControl);

            tssMenuTitleSeparator = new ToolStripSeparator();

            tsmiStartItem = new ToolStripMenuItem();
            tsmiStopItem = new ToolStripMenuItem();
            tssExecutionBlockSeparator = new ToolStripSeparator();

            tsmiOpenLogFolderItem = new ToolStripMenuItem();
            tsmiSettingsItem = new ToolStripMenuItem();
            tsmiPrintDocumentCopyItem = new ToolStripMenuItem();
            tsmiPrintZReportCopyItem = new ToolStripMenuItem();
            tsmiLoadFromDeviceItem = new ToolStripMenuItem();

            tsmiDeinitializeItem = new ToolStripMenuItem();

            deinitializeUnavailableControl = new ExtendedLabelControl();
            tschDeinitializeUnavailableItem = new CustomToolStripControlHost(deinitializeUnavailableControl);

            tssExitBlockSeparator = new ToolStripSeparator();
            tsmiExitItem = new ToolStripMenuItem();

            contextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            // Only the NotifyIcon and the Timer are registered in components and are released by
            // Dispose through it.
            notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            mouseClickTimer = new Timer(components);

            informationControl.Name = "informationControl";
            informationControl.Dock = DockStyle.Fill;
            tschInformationItem.Name = "tschInformation";

            tssMenuTitleSeparator.Name = "tssMenuTitleSeparator";        

            tsmiStartItem.Name = "tsmiStartItem";
            tsmiStartItem.Text = "Запустить";
            tsmiStartItem.Click += tsmiStartItem_Click;
            tsmiStopItem.Name = "tsmiStopItem";
            tsmiStopItem.Text = "Остановить";
            tsmiStopItem.Click += tsmiStopItem_Click;
            tssExecutionBlockSeparator.Name = "tssExecutionBlockSeparator";
            
            tsmiOpenLogFolderItem.Name = "tsmiOpenLogFolderItem";
            tsmiOpenLogFolderItem.Text = "Открыть директорию логирования";
            tsmiOpenLogFolderItem.Click += tsmiOpenLogFolderItem_Click;
            tsmiSettingsItem.Name = "tsmiSettingsItem";
            tsmiSettingsItem.Text = "Настройки";
            tsmiSettingsItem.Click += tsmiSettingsItem_Click;
            tsmiPrintDocumentCopyItem.Name = "tsmiPrintDocumentCopyItem";
            tsmiPrintDocumentCopyItem.Text = "Печать копии документа";
            tsmiPrintDocumentCopyItem.Click += tsmiPrintDocumentCopyItem_Click;
            tsmiPrintZReportCopyItem.Name = "tsmiPrintZReportCopyItem";
            tsmiPrintZReportCopyItem.Text = "Печать копии Z-отчета";
            tsmiPrintZReportCopyItem.Click += tsmiPrintZReportCopyItem_Click;
            tssExitBlockSeparator.Name = "tssExitBlockSeparator";
            
            tsmiExitItem.Name = "tsmiExitItem";
            tsmiExitItem.Text = "Выход";
            tsmiExitItem.Click += tsmiExitItem_Click;

            tsmiLoadFromDeviceItem.Name = "tsmiLoadFromDeviceItem";
            tsmiLoadFromDeviceItem.Text = "Загрузить таблицы с устройства";
            tsmiLoadFromDeviceItem.Click += tsmiLoadFromDeviceItem_Click;

            tsmiDeinitializeItem.Name = "tsmiDeinitializeItem";
            tsmiDeinitializeItem.Text = "Выполнить деинициализацию";
            tsmiDeinitializeItem.Click += tsmiDeinitializeItem_Click;

            deinitializeUnavailableControl.Name = "deinitializeUnavailableControl";
            // Wraps the blocking-reason text at 60 characters per row; the text itself is set
            // later from the emulator state.
            deinitializeUnavailableControl.MaxCharsPerRow = 60;
            deinitializeUnavailableControl.Text = "";
            deinitializeUnavailableControl.Dock = DockStyle.Fill;

            tschDeinitializeUnavailableItem.Name = "tschDeinitializeUnavailableItem";
            // Starts hidden, and is disabled so clicking the label does nothing;
            // ApplyEmulatorStateChangesToContextMenuStrip shows it when needed.
            tschDeinitializeUnavailableItem.Visible = false;
            tschDeinitializeUnavailableItem.Enabled = false;

            contextMenuStrip.Items.Add(tschInformationItem);
            contextMenuStrip.Items.Add(tssMenuTitleSeparator);
            contextMenuStrip.Items.Add(tsmiStartItem);
            contextMenuStrip.Items.Add(tsmiStopItem);
            contextMenuStrip.Items.Add(tssExecutionBlockSeparator);
            contextMenuStrip.Items.Add(tsmiOpenLogFolderItem);
            contextMenuStrip.Items.Add(tsmiSettingsItem);
            contextMenuStrip.Items.Add(tsmiPrintDocumentCopyItem);
            contextMenuStrip.Items.Add(tsmiPrintZReportCopyItem);
            contextMenuStrip.Items.Add(tsmiLoadFromDeviceItem);
            contextMenuStrip.Items.Add(tsmiDeinitializeItem);
            // Added right after the deinitialize item, so the label takes the same position
            // whenever it replaces the item.
            contextMenuStrip.Items.Add(tschDeinitializeUnavailableItem);
            contextMenuStrip.Items.Add(tssExitBlockSeparator);
            contextMenuStrip.Items.Add(tsmiExitItem);
            contextMenuStrip.Name = "contextMenuStrip";
            contextMenuStrip.AutoSize = true;
            contextMenuStrip.RenderMode = ToolStripRenderMode.Professional;
            contextMenuStrip.ShowCheckMargin = false;
            contextMenuStrip.ShowImageMargin = false;
            contextMenuStrip.ShowItemToolTips = false;

            notifyIcon.ContextMenuStrip = contextMenuStrip;
            notifyIcon.Icon = Resources.DefaultIcon;
            // Made visible during construction, so the tray icon appears before the manager is
            // even started.
            notifyIcon.Visible = true;
            notifyIcon.MouseClick += notifyIcon_MouseClick;
            notifyIcon.MouseDoubleClick += notifyIcon_MouseDoubleClick;

            // Tick runs the deferred single-click action; the timer is armed only by MouseClick.
            mouseClickTimer.Tick += MouseClickTimerTick;
        }

        /// <summary>
        /// Accumulated emulator state behind the menu. Each event updates only the flags its type
        /// carries, and the rest keep their earlier values, which start as false.
        /// </summary>
        class ContextMenuStripContext
        {
            public bool IsInitialized { get; set; }
            public bool IsKKMOnline { get; set; }
            public bool IsWorkSessionClosed { get; set; }
            public bool CanDeinitialize { get; set; }

            /// <summary>
            /// Example: an initialized event that carries neither device nor session state sets
            /// IsInitialized to true but leaves the other flags false. CanDeinitialize then stays
            /// false until events report online mode and a closed session. An event of any other
            /// type leaves IsInitialized unchanged.
            /// </summary>
            public void UpdateWith(BaseStateChangedEventArgs e)
            {
                if (e is InitializationRequiredStateChangedEventArgs)
                {
                    IsInitialized = false;
                }
                else if (e is InitializedStateChangedEventArgs)
                {
                    IsInitialized = true;
                }

                var hasKkmStateEventArgs = e as IHasKKMState;
                if (hasKkmStateEventArgs != null)
                {
                    // Online means the device mode equals Mode.Online; any other mode counts as
                    // not online and blocks deinitialization.
                    IsKKMOnline = hasKkmStateEventArgs.KKM.Mode == Mode.Online;
                }

                var hasWorkSessionStateEventArgs = e as IHasWorkSessionState;
                if (hasWorkSessionStateEventArgs != null)
                {
                    IsWorkSessionClosed = hasWorkSessionStateEventArgs.WorkSession.IsClosed;
                }

                // Recomputed on every update from the accumulated flags, so it reflects the latest
                // known value of each one.
                CanDeinitialize = IsInitialized && IsWorkSessionClosed && IsKKMOnline;
            }
        }
        #endregion
    }
}
