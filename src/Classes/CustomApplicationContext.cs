/*
 * Runs the program as a tray icon. It builds the context menu and notify icon, creates an
 * ApplicationManager, subscribes to its two events and starts it. Application-state changes update
 * the icon, the tooltip, the info label and which menu items are shown or enabled. Emulator-state
 * events are sent to the thread captured in the constructor; they update a small flag holder kept
 * in the menu's Tag and may open a modal initialization form. Tool forms are kept as one instance
 * each, and ExitThreadCore closes them and stops the manager before the tray icon is hidden.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using com.aldalin.neofiscal.Commons.Helpers.CommonObjects;
using com.aldalin.neofiscal.Commons.Logging;

using com.aldalin.neofiscaldriver.ApplicationCommons.Application;
using com.aldalin.neofiscaldriver.ApplicationCommons.Application.States;

using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.Enums;

using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Domain;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Helpers;

using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms.UserControls;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Properties;

using NLog.Config;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes
{
    /// <summary>
    /// Контекст работы с трей приложением.
    /// </summary>
    public class CustomApplicationContext : ApplicationContext
    {
        #region Construction

        /// <summary>
        /// Конструктор по-молчанию.
        /// </summary>
        public CustomApplicationContext()
        {
            // Инициализируем основные элементы управления отоброжением трей иконки
            InitializeComponents();

            // Оригинальный поток интерфейса
            synchronizationContext = SynchronizationContext.Current;

            // Устанавливаем параметры обработчика кликов по трей иконке
            mouseClickTimer.Interval = SystemInformation.DoubleClickTime;

            // The manager is created only after InitializeComponents, because its event handlers
            // write straight into the menu items, the label and the notify icon.
            ApplicationManager = new ApplicationManager();
            // Both handlers are attached before Start, so any state change raised while the
            // manager starts is already seen by the tray UI.
            ApplicationManager.StateChanged += ApplicationManager_OnStateChanged;
            ApplicationManager.EmulatorStateChanged += ApplicationManager_OnEmulatorStateChanged;
            
            // Calls the state handler directly so the icon, tooltip and menu match the manager's
            // initial state before Start runs. GetApplicationIcon throws NotSupportedException for
            // a state that is not null, started, stopped or in error, and that exception would
            // leave this constructor.
            ApplicationManager_OnStateChanged(ApplicationManager, EventArgs.Empty);

            // Стартуем работу приложения
            ApplicationManager.Start();
        }

        #endregion

        #region Event Handlers
        
        /// <summary>
        /// A left click does not act at once. It starts mouseClickTimer, whose interval is the
        /// system double-click time, so a double click can stop the timer before it ticks.
        /// NotifyIconMouseEvents switches off both click paths together.
        /// </summary>
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (!ApplicationSettings.Default.NotifyIconMouseEvents)
                return;

            if (e.Button.Equals(MouseButtons.Left))
            {
                // The single-click action runs later, in MouseClickTimerTick, and only if no
                // double click arrives within the interval.
                mouseClickTimer.Start();
            }
        }

        private void MouseClickTimerTick(object sender, EventArgs eventArgs)
        {
            // The timer is stopped first so one click produces exactly one tick. Without this it
            // would keep toggling the application every interval.
            mouseClickTimer.Stop();

            if (ApplicationSettings.Default.NotifyIconMouseClick)
            {
                // NotifyIconMouseClick is checked only at tick time, after the double-click window
                // has passed.
                ToggleApplicationActivity();
            }
        }

        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!ApplicationSettings.Default.NotifyIconMouseEvents)
                return;

            if (e.Button.Equals(MouseButtons.Left))
            {
                // Stopping the timer cancels the pending single-click toggle. This happens even
                // when NotifyIconMouseDoubleClick is off, so in that case a double click does
                // nothing at all.
                mouseClickTimer.Stop();

                if (ApplicationSettings.Default.NotifyIconMouseDoubleClick)
                {
                    OpenLogFolder();
                }
            }
        }

        /// <summary>
        /// Start, Stop, Open log folder, Settings and the three device tools each map to one helper
        /// below. Their visibility and enabled state are managed by the two state handlers.
        /// </summary>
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

        private void tsmiPrintZReportCopyItem_Click(object sender, EventArgs eventArgs)
        {
            ShowPrintZReportCopyForm();
        }

        private void tsmiLoadFromDevice_Click(object sender, EventArgs e)
        {
            ShowLoadFromDeviceForm();
        }

        private void tsmiDeinitializeItem_Click(object sender, EventArgs e)
        {
            // PerformDeinitialization returns true on success. Only then is the menu moved back to
            // the uninitialized layout.
            var deinitializationResult = DeinitializationHelper.PerformDeinitialization(ApplicationManager);
            if(deinitializationResult)
            {
                // A fresh InitializationRequiredStateChangedEventArgs goes only to the menu path.
                // UpdateWith sets IsInitialized to false, which hides the device items and the
                // deinitialize item. The initialization form is not opened here, because only
                // ApplyEmulatorStateChangesToInitializationForm does that.
                ApplyEmulatorStateChangesToContextMenuStrip(new InitializationRequiredStateChangedEventArgs(null));
            }
        }

        private void tsmiExitItem_Click(object sender, EventArgs e)
        {
            // ExitThread leads to the ExitThreadCore override below, which closes open forms and
            // stops the manager before the message loop ends.
            ExitThread();
        }

        #endregion
        
        #region Other Event Handlers

        /// <summary>
        /// Handles both the constructor's direct call and the manager's StateChanged event. The
        /// sender must be an ApplicationManager because of the cast below. Unlike the
        /// emulator-state handler, it touches the controls directly without going through
        /// synchronizationContext.
        /// </summary>
        private void ApplicationManager_OnStateChanged(object sender, EventArgs e)
        {
            var applicationManager = (ApplicationManager)sender;
            var currentState = applicationManager.CurrentState;

            // Code() and Description() may return null, so the log line falls back to the literal
            // "NULL".
            Log.Info("Обнаружили изменение состояния работы приложения - новое состояние: ({0}) {1}", currentState.Code() ?? "NULL", currentState.Description() ?? "NULL");

            var applicationName = ApplicationInfo<Program>.ApplicationDescription;
            // The same null fallback is used for the text shown to the user in the tooltip and in
            // the info label.
            var applicationStateDescription = currentState.Description() ?? "статус не известен";
            
            // The icon is chosen from the state as follows: started, then error, then stopped, and
            // the default icon for null.
            var applicationIcon = GetApplicationIcon(currentState);
            notifyIcon.Icon = applicationIcon;
            
            // Обновляем текст всплывающей подсказки иконки в трее
            notifyIcon.Text = 
                "{0}{1}{2}".FillWith(
                    applicationName.Truncate(27, "..."),                    
                    Environment.NewLine,
                    applicationStateDescription)
                    .Truncate(63, "...");
            
            // A balloon is shown only for the error state, with a 5000 ms timeout, and it points
            // the user to the error log.
            if (currentState == ApplicationState.ErrorOccured)
            {
                // Показываем всплывающее сообщение об ошибке в приложении
                notifyIcon.ShowBalloonTip(5000, currentState.Description, "Во время работы приложения возникла ошибка - подробности см. в error логе приложения.", ToolTipIcon.Error);
            }
            
            // Обновляем лейбл с информацией
            informationControl.ApplyApplicationState(applicationStateDescription);

            // Обновляем блок кнопок запуска / остановки (меню элементов управления должно отображать они только одно действие - одну: запуск, другую - остановку)
            tsmiStartItem.Visible = currentState.Stopped();
            // Start is visible only while the state reports Stopped() and Stop only while it
            // reports Started(). That is how the menu offers the single matching action.
            tsmiStopItem.Visible  = currentState.Started();

            // Обновляем доступность некоторых элементов управления
            tsmiSettingsItem.Enabled = currentState.Stopped();

            // These items are enabled only while started, but their visibility comes from the
            // emulator-state path. An item is therefore usable only when the device is initialized
            // and the application is running.
            tsmiPrintDocumentCopyItem.Enabled = currentState.Started();
            tsmiPrintZReportCopyItem.Enabled = currentState.Started();

            // Settings, in contrast, can be changed only while stopped (see the assignment above).
            tsmiLoadFromDeviceItem.Enabled = currentState.Started();
            
            // Заставляем объекты-дочерние меню раскраситься и перерисоваться и т.п.
            contextMenuStrip.PerformLayout();
        }

        /// <summary>
        /// The event may be raised off the UI thread. Send runs the lambda on the captured context
        /// and blocks the raising thread until it finishes, including any modal initialization form
        /// it opens. Exceptions, among them the abort thrown by ShowInitializationForm, are caught
        /// and logged inside the lambda, so they never reach the code that raised the event.
        /// </summary>
        private void ApplicationManager_OnEmulatorStateChanged(BaseStateChangedEventArgs e)
        {
            synchronizationContext.Send((stateObject) =>
                                             {
                                                 try
                                                 {
                                                     // The menu is updated before the form is shown, so
                                                     // the menu already reflects the uninitialized state
                                                     // while the modal dialog is open.
                                                     ApplyEmulatorStateChangesToContextMenuStrip((BaseStateChangedEventArgs)stateObject);
                                                     ApplyEmulatorStateChangesToInitializationForm((BaseStateChangedEventArgs)stateObject);
                                                 }
                                                 catch (Exception exception)
                                                 {
                                                     // The exception is logged and the handler returns
                                                     // normally; the dialog result is not reported back
                                                     // to the manager.
                                                     Log.Error("Не удалось обработать изменение состояния. Ошибка: {0}", exception);
                                                 }
                                             }, e);
        }
        
        private void ApplyEmulatorStateChangesToInitializationForm(BaseStateChangedEventArgs e)
        {
            // Only events asking for initialization open the form; every other event type only
            // affects the menu.
            if (e is InitializationRequiredStateChangedEventArgs)
            {
                ShowInitializationForm((InitializationRequiredStateChangedEventArgs)e);   
            }
        }

        /// <summary>
        /// Each event may carry only part of the emulator state. A ContextMenuStripContext, stored
        /// in contextMenuStrip.Tag, accumulates the flags across calls, and the menu is then
        /// redrawn from the combined values.
        /// </summary>
        private void ApplyEmulatorStateChangesToContextMenuStrip(BaseStateChangedEventArgs e)
        {
            // Обновляем лейбл с информацией
            informationControl.ApplyEmulatorState(e);

            // Обновляем состояние необходимых элементов управления
            var contextMenuStripContext = contextMenuStrip.Tag as ContextMenuStripContext;
            // The holder is created lazily on the first event and reused after that, so flags set
            // by earlier events survive later ones.
            if (contextMenuStripContext == null)
            {
                contextMenuStripContext = new ContextMenuStripContext();
                contextMenuStrip.Tag = contextMenuStripContext;
            }
            contextMenuStripContext.UpdateWith(e);

            // Copy-document, Z-report copy, load-tables and deinitialize are all shown only while
            // the device is initialized.
            tsmiPrintDocumentCopyItem.Visible = contextMenuStripContext.IsInitialized;
            tsmiPrintZReportCopyItem.Visible = contextMenuStripContext.IsInitialized;
            tsmiLoadFromDeviceItem.Visible = contextMenuStripContext.IsInitialized;
            tsmiDeinitializeItem.Visible = contextMenuStripContext.IsInitialized;

            // When the device is not initialized, nothing more is decided here. The
            // deinitialize-unavailable row is not changed on this path.
            if (!contextMenuStripContext.IsInitialized)
                return;

            // CanDeinitialize is true only when the device is initialized, the work session is
            // closed and the device is online. Then the clickable item replaces the explanatory
            // row.
            if (contextMenuStripContext.CanDeinitialize)
            {
                tsmiDeinitializeItem.Visible = true;
                tschDeinitializeUnavailableItem.Visible = false;
            }
            else
            {
                tsmiDeinitializeItem.Visible = false;
                tschDeinitializeUnavailableItem.Visible = true;

                // If work session is open
                if (!contextMenuStripContext.IsWorkSessionClosed)
                {
                    // We get here with IsInitialized true and CanDeinitialize false, so the
                    // session is open or the device is not online, and one of these two texts is
                    // always set. An open session takes priority: with the session open and
                    // autonomous mode, only the open-session reason is shown.
                    deinitializeUnavailableControl.Text = "Выполнить деинициализацию (текущая <b>смена открыта</b>, действие невозможно)";
                }
                // Otherwise, if KKM is working in autonomous mode
                else if (!contextMenuStripContext.IsKKMOnline)
                {
                    // The reason text is passed with <b> tags around it, the same way as in the
                    // open-session text.
                    deinitializeUnavailableControl.Text = "Выполнить деинициализацию (текущий <b>режим работы автономный</b>, действие невозможно)";
                }
            }
        }
        #endregion
        
        #region Private Helper Methods
        /// <summary>
        /// The states are checked in a fixed order: null, started, error, stopped. Any other state
        /// throws NotSupportedException out of the state handler.
        /// </summary>
        private Icon GetApplicationIcon(ApplicationState currentState)
        {
            if (currentState == null)
                return Resources.DefaultIcon;

            // A started state gets its icon even if another check below would also match.
            if (currentState.Started())
                return Resources.StartedState;

            if (currentState.ErrorOccured())
                return Resources.ErrorOccuredState;

            if (currentState.Stopped())
                return Resources.StopedState;

            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Anything not started, including the error state, leads to Start. So a single click on
        /// the tray icon after an error tries to start again.
        /// </summary>
        private void ToggleApplicationActivity()
        {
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
            Log.Info("Запускаем активность приложения");
            // Start and Stop only log and forward to the manager. The visible result arrives later
            // through StateChanged.
            ApplicationManager.Start();
        }

        private void StopApplicationActivity()
        {
            Log.Info("Завершаем активность приложения");
            ApplicationManager.Stop();
        }
        
        /// <summary>
        /// Finds the log directory from the live NLog configuration rather than from a fixed path.
        /// Every failure is caught, shown in a message box and logged, so a bad or missing
        /// configuration never ends the tray application.
        /// </summary>
        private void OpenLogFolder()
        {
            try 
            {
                // Get current logging configuration in-fly
                var loggingConfiguration = NLog.LogManager.Configuration;
                
                // Get file targets
                var info = loggingConfiguration.LoggingRules.Where(x => x.Levels.Contains(NLog.LogLevel.Info));
                // Only file targets that belong to rules accepting the Info level are used.
                var targets = info.SelectMany(x => x.Targets).OfType<NLog.Targets.FileTarget>();
                
                // Get file names
                var names = targets.Select(x => x.FileName.Render(new NLog.LogEventInfo { TimeStamp = DateTime.Now }));

                // Get directory path
                var path = names.Select(Path.GetDirectoryName).FirstOrDefault();

                // If there is no directory, create the one
                if (!Directory.Exists(path))
                {
                    // The directory is created first because the log file may not have been
                    // written yet, and the shell cannot open a missing folder.
                    Directory.CreateDirectory(path);
                }

                // Open created / previously created directory
                Process.Start(path);
            }
            catch (Exception exception)
            {
                // The user sees only the exception message; the full exception goes to the log.
                MessageBox.Show(exception.Message, "Не можем открыть директорию логирования", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Log.Error(exception);
            }
        }
        
        /// <summary>
        /// While the modal initialization dialog is open, the tray clicks and the context menu are
        /// detached so no other action can start at the same time. Because the handlers are removed
        /// before they are added back, each click event keeps exactly one subscription afterwards.
        /// </summary>
        private void ShowInitializationForm(InitializationRequiredStateChangedEventArgs e)
        {
            try
            {
                // Turn off static notify context menu
                notifyIcon.MouseClick -= notifyIcon_MouseClick;
                notifyIcon.MouseDoubleClick -= notifyIcon_MouseDoubleClick;
                notifyIcon.ContextMenuStrip = null;

                // Create new form if doesn't exists one
                if (initializationForm == null)
                {
                    // An existing form instance is reused. The Closed handler clears the field, so
                    // the next request builds a new form.
                    initializationForm = new InitializationForm(e);
                    initializationForm.Closed += initializationForm_Closed;
                }

                // Show initializtion form
                DialogResult result = initializationForm.ShowDialog();
                // An aborted dialog becomes an exception. The finally block still restores the
                // tray, and the exception is then caught and logged by the emulator-state handler.
                if (result == DialogResult.Abort)
                {
                    throw new Exception("Инициализация ККМ была отменена");
                }
            }
            finally
            {
                // Turn on static notify context menu
                notifyIcon.MouseClick += notifyIcon_MouseClick;
                notifyIcon.MouseDoubleClick += notifyIcon_MouseDoubleClick;
                // The menu and click handlers are restored whatever the dialog result was, and
                // also when the form throws.
                notifyIcon.ContextMenuStrip = contextMenuStrip;
            }
        }

        private void initializationForm_Closed(object sender, EventArgs e)
        {
            // Clearing the field lets the next initialization request create a fresh form instead
            // of reusing a closed one.
            initializationForm = null;
        }
        
        /// <summary>
        /// Keeps a single settings window. Show is called only when the form is created; a later
        /// request only calls Activate to bring the existing window to the front.
        /// </summary>
        private void ShowSettingsForm()
        {
            if (settingsForm == null)
            {
                // Create new form if doesn't exists one
                settingsForm = new SettingsForm();
                // The Closed handler clears the field, which the null check above relies on to
                // know whether a window is open.
                settingsForm.Closed += settingsForm_Closed;
                
                // Show form
                settingsForm.Show();
            }

            // Activate form
            settingsForm.Activate();
        }
        
        private void settingsForm_Closed(object sender, EventArgs e)
        {
            settingsForm = null;
        }

        /// <summary>
        /// This single-instance pattern repeats for the copy-document form: create, subscribe
        /// Closed, Show, and Activate every time.
        /// </summary>
        private void ShowPrintDocumentCopyForm()
        {
            if (printDocumentCopyForm == null)
            {
                // Create new form if doesn't exists one
                printDocumentCopyForm = new PrintDocumentCopyForm();
                printDocumentCopyForm.Closed += printDocumentCopyForm_Closed;

                // Show form
                printDocumentCopyForm.Show();
            }

            // Activate form
            printDocumentCopyForm.Activate();
        }

        private void printDocumentCopyForm_Closed(object sender, EventArgs e)
        {
            printDocumentCopyForm = null;
        }

        /// <summary>
        /// Same single-instance pattern, for the Z-report copy form.
        /// </summary>
        private void ShowPrintZReportCopyForm()
        {
            if (printZReportCopyForm == null)
            {
                // Create new form if doesn't exists one
                printZReportCopyForm = new PrintZReportCopyForm();
                printZReportCopyForm.Closed += printZReportCopyForm_Closed;

                // Show form
                printZReportCopyForm.Show();
            }

            // Activate form
            printZReportCopyForm.Activate();
        }

        private void printZReportCopyForm_Closed(object sender, EventArgs e)
        {
            printZReportCopyForm = null;
        }

        /// <summary>
        /// Same single-instance pattern, for the form that loads tables from the device.
        /// </summary>
        private void ShowLoadFromDeviceForm()
        {
            if (loadFromDeviceForm == null)
            {
                // Create new form if doesn't exists one
                loadFromDeviceForm = new LoadFromDeviceForm();
                loadFromDeviceForm.Closed += loadFromDeviceForm_Closed;

                // Show form
                loadFromDeviceForm.Show();
            }

            // Activate form
            loadFromDeviceForm.Activate();
        }

        private void loadFromDeviceForm_Closed(object sender, EventArgs e)
        {
            loadFromDeviceForm = null;
        }

        /// <summary>
        /// Forms still open are closed first, and their Closed handlers clear the matching fields.
        /// The manager is stopped next, and the icon is hidden last, before the base call ends the
        /// message loop.
        /// </summary>
        protected override void ExitThreadCore()
        {
            // Close extra UI elements
            if (initializationForm != null)
            {
                initializationForm.Close();
            }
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

            // The manager is stopped here as well as being disposed later in Dispose, so shutdown
            // does not depend on Dispose being called.
            ApplicationManager.Stop();

            // Turn off notify icon
            notifyIcon.Visible = false;
            
            // Setting Visible to false before exiting makes the icon leave the notification area
            // at once.
            base.ExitThreadCore();
        }

        /// <summary>
        /// Освобождает ресурсы трей-контекста и работы приложения.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // On the disposing path, the container (which holds notifyIcon and mouseClickTimer)
            // and the manager are disposed. The finalizer path releases neither.
            if (disposing)
            {
                // Dispose components
                if (components != null)
                    components.Dispose();

                // Dispose domain object
                if (ApplicationManager != null)
                    ApplicationManager.Dispose();
            }

            // Perform base logic
            base.Dispose(disposing);
        }
        #endregion
        
        #region Initialization and Properties
        /// <summary>
        /// This property is set only in the constructor, and every handler in the class reads it.
        /// </summary>
        private ApplicationManager ApplicationManager { get; set; }
        #endregion

        #region Class Components

        /// <summary>
        /// Builds the tray UI in code. notifyIcon and mouseClickTimer are created with the
        /// components container so Dispose releases them. The custom controls are wrapped in
        /// CustomToolStripControlHost so they can sit inside the context menu as items.
        /// </summary>
        private void InitializeComponents()
        {
            this.components = new System.ComponentModel.Container();
            this.informationControl = new com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms.UserControls.InformationControl();
            // The information label is hosted as the first menu item, above the title separator.
            this.tschInformationItem = new com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms.UserControls.CustomToolStripControlHost(this.informationControl);
            this.tssMenuTitleSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiStartItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiStopItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tssExecutionBlockSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiOpenLogFolderItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSettingsItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPrintDocumentCopyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPrintZReportCopyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLoadFromDeviceItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deinitializeUnavailableControl = new com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms.UserControls.ExtendedLabelControl();
            // This row explains why deinitialization is blocked. It is shown in place of
            // tsmiDeinitializeItem, never next to it.
            this.tschDeinitializeUnavailableItem = new com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms.UserControls.CustomToolStripControlHost(this.deinitializeUnavailableControl);
            this.tsmiDeinitializeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tssExitBlockSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiExitItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.mouseClickTimer = new System.Windows.Forms.Timer(this.components);
            // 
            // informationControl
            // 
            this.informationControl.Name = "informationControl";
            this.informationControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // tschInformationItem
            // 
            this.tschInformationItem.Name = "tschInformationItem";
            // 
            // tssMenuTitleSeparator
            // 
            this.tssMenuTitleSeparator.Name = "tssMenuTitleSeparator";
            // 
            // tsmiStartItem
            // 
            this.tsmiStartItem.Name = "tsmiStartItem";
            this.tsmiStartItem.Text = "Запустить";
            this.tsmiStartItem.Click += new System.EventHandler(this.tsmiStartItem_Click);
            // 
            // tsmiStopItem
            // 
            this.tsmiStopItem.Name = "tsmiStopItem";
            this.tsmiStopItem.Text = "Остановить";
            this.tsmiStopItem.Click += new System.EventHandler(this.tsmiStopItem_Click);
            // 
            // tssExecutionBlockSeparator
            // 
            this.tssExecutionBlockSeparator.Name = "tssExecutionBlockSeparator";
            // 
            // tsmiOpenLogFolderItem
            // 
            this.tsmiOpenLogFolderItem.Name = "tsmiOpenLogFolderItem";
            this.tsmiOpenLogFolderItem.Text = "Открыть директорию логирования";
            this.tsmiOpenLogFolderItem.Click += new System.EventHandler(this.tsmiOpenLogFolderItem_Click);
            // 
            // tsmiSettingsItem
            // 
            this.tsmiSettingsItem.Name = "tsmiSettingsItem";
            this.tsmiSettingsItem.Text = "Настройки";
            this.tsmiSettingsItem.Click += new System.EventHandler(this.tsmiSettingsItem_Click);
            // 
            // tsmiPrintDocumentCopyItem
            // 
            this.tsmiPrintDocumentCopyItem.Name = "tsmiPrintDocumentCopyItem";
            this.tsmiPrintDocumentCopyItem.Text = "Печать копии документа";
            // The device tool items start hidden and are shown only after an emulator event
            // reports that the device is initialized.
            this.tsmiPrintDocumentCopyItem.Visible = false;
            this.tsmiPrintDocumentCopyItem.Click += new System.EventHandler(this.tsmiPrintDocumentCopyItem_Click);
            // 
            // tsmiPrintZReportCopyItem
            // 
            this.tsmiPrintZReportCopyItem.Name = "tsmiPrintZReportCopyItem";
            this.tsmiPrintZReportCopyItem.Text = "Печать копии Z-отчета";
            this.tsmiPrintZReportCopyItem.Visible = false;
            this.tsmiPrintZReportCopyItem.Click += new System.EventHandler(this.tsmiPrintZReportCopyItem_Click);
            // 
            // tssExitBlockSeparator
            // 
            this.tssExitBlockSeparator.Name = "tssExitBlockSeparator";
            // 
            // tsmiExitItem
            // 
            this.tsmiExitItem.Name = "tsmiExitItem";
            this.tsmiExitItem.Text = "Выход";
            this.tsmiExitItem.Click += new System.EventHandler(this.tsmiExitItem_Click);
            // 
            // tsmiLoadFromDeviceItem
            // 
            this.tsmiLoadFromDeviceItem.Name = "tsmiLoadFromDeviceItem";
            this.tsmiLoadFromDeviceItem.Text = "Загрузить таблицы с устройства";
            this.tsmiLoadFromDeviceItem.Visible = false;
            this.tsmiLoadFromDeviceItem.Click += new System.EventHandler(this.tsmiLoadFromDevice_Click);
            // 
            // tsmiDeinitializeItem
            // 
            this.tsmiDeinitializeItem.Name = "tsmiDeinitializeItem";
            this.tsmiDeinitializeItem.Text = "Выполнить деинициализацию";
            // The deinitialize item also starts hidden.
            // ApplyEmulatorStateChangesToContextMenuStrip decides between it and the explanatory
            // row.
            this.tsmiDeinitializeItem.Visible = false;
            this.tsmiDeinitializeItem.Click += new System.EventHandler(this.tsmiDeinitializeItem_Click);
            // 
            // deinitializeUnavailableControl
            // 
            this.deinitializeUnavailableControl.Name = "deinitializeUnavailableControl";
            this.deinitializeUnavailableControl.MaxCharsPerRow = 60;
            this.deinitializeUnavailableControl.Text = "";
            this.deinitializeUnavailableControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // tschDeinitializeUnavailableItem
            // 
            this.tschDeinitializeUnavailableItem.Name = "tschDeinitializeUnavailableItem";
            // The explanatory row is disabled as well as hidden, so once it is shown it is
            // display-only and cannot be clicked.
            this.tschDeinitializeUnavailableItem.Visible = false;
            this.tschDeinitializeUnavailableItem.Enabled = false;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
                                                                         this.tschInformationItem,
                                                                         this.tssMenuTitleSeparator,

                                                                         this.tsmiStartItem,
                                                                         this.tsmiStopItem,
                                                                         this.tssExecutionBlockSeparator,

                                                                         this.tsmiOpenLogFolderItem,
                                                                         this.tsmiSettingsItem,
                                                                         this.tsmiPrintDocumentCopyItem,
                                                                         this.tsmiPrintZReportCopyItem,
                                                                         this.tsmiLoadFromDeviceItem,
                                                                         this.tsmiDeinitializeItem,
                                                                         this.tschDeinitializeUnavailableItem,
                                                                         this.tssExitBlockSeparator,

                                                                         this.tsmiExitItem
                                                                     });
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.AutoSize = true;
            this.contextMenuStrip.RenderMode = ToolStripRenderMode.Professional;
            // The check and image margins are off because no item uses them, so text starts at the
            // left edge.
            this.contextMenuStrip.ShowCheckMargin = false;
            this.contextMenuStrip.ShowImageMargin = false;
            this.contextMenuStrip.ShowItemToolTips = false;
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.contextMenuStrip;
            this.notifyIcon.Icon = Resources.DefaultIcon;
            // The icon is visible as soon as the context is constructed, showing the default icon
            // until the first state handler call replaces it.
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
            // 
            // mouseClickTimer
            // 
            this.mouseClickTimer.Tick += new System.EventHandler(this.MouseClickTimerTick);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// This label shows both the application state text and the emulator state, and it is
        /// written by both handlers.
        /// </summary>
        private InformationControl informationControl;

        private ToolStripControlHost tschInformationItem;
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

        private ExtendedLabelControl deinitializeUnavailableControl;
        private ToolStripControlHost tschDeinitializeUnavailableItem;

        private ContextMenuStrip contextMenuStrip;
        private NotifyIcon notifyIcon;

        /// <summary>
        /// Таймер используется для обработки кликов.
        /// </summary>
        private System.Windows.Forms.Timer mouseClickTimer;

        /// <summary>
        /// This context is captured once, on the thread that builds the context. Send calls in the
        /// emulator-state handler run on it.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext;

        /// <summary>
        /// Each form field is non-null only while that form is open. The Closed handlers reset
        /// them, and ExitThreadCore closes whichever are still set.
        /// </summary>
        private InitializationForm initializationForm;
        private SettingsForm settingsForm;
        private PrintDocumentCopyForm printDocumentCopyForm;
        private PrintZReportCopyForm printZReportCopyForm;
        private LoadFromDeviceForm loadFromDeviceForm;

        /// <summary>
        /// This holds the emulator state accumulated from partial events. All flags start false, so
        /// deinitialization stays unavailable until events have reported all three conditions.
        /// </summary>
        private class ContextMenuStripContext
        {
            public bool IsInitialized { get; set; }

            public bool IsKKMOnline { get; set; }
            public bool IsWorkSessionClosed { get; set; }
            public bool CanDeinitialize { get; set; }

            /// <summary>
            /// Observer-метод
            /// </summary>
            public void UpdateWith(BaseStateChangedEventArgs e)
            {
                // Check initialization state
                if (e is InitializationRequiredStateChangedEventArgs)
                {
                    // Event types that are neither of these two leave IsInitialized unchanged.
                    IsInitialized = false;
                }
                else if (e is InitializedStateChangedEventArgs)
                {
                    IsInitialized = true;
                }
                
                // The device mode is taken only from events that carry it. Other events keep the
                // last known value.
                var withKKMState = e as IHasKKMState;
                if (withKKMState != null)
                {
                    // Any mode other than Online counts as autonomous and blocks deinitialization.
                    IsKKMOnline = withKKMState.KKM.Mode == Mode.Online;
                }

                var withWorkSessionState = e as IHasWorkSessionState;
                if (withWorkSessionState != null)
                {
                    // The same rule holds for the work session: only events that carry it change
                    // this flag.
                    IsWorkSessionClosed = withWorkSessionState.WorkSession.IsClosed;
                }

                // The result is recomputed from the combined flags on every update. For example,
                // an initialized event that carries a closed session but no device state leaves
                // IsKKMOnline at its default false. CanDeinitialize is then false, and the menu
                // shows the autonomous-mode reason.
                CanDeinitialize = IsInitialized && IsWorkSessionClosed && IsKKMOnline;
            }
        }
        #endregion
    }
}
