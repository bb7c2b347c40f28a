/*
 * Shows the client's current state as a two-column table of captions and values. Outside code
 * pushes updates through ApplyApplicationState and ApplyEmulatorState, and both run their work
 * inside LayoutPanelAction, which logs any exception and re-lays out the panel. The runtime type
 * of a state event decides which group of labels is refreshed: initialization visibility, device
 * details, mode or shift. In autonomous mode and for an open shift, a one-second timer holds a
 * TimerExpirationContext in its Tag, and each tick recomputes the time left and hands it to a
 * callback that rewrites the label. Clicking the cash desk code, RNM or ЗНМ copies that value from
 * the KKMState kept in the label's Tag to the clipboard.
 */
namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms.UserControls
{
    #region

    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ApplicationCommons.Application;
    using com.aldalin.neofiscal.Commons.Helpers.CommonObjects;
    using com.aldalin.neofiscal.Commons.Logging;
    using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args;
    using com.aldalin.neofiscaldriver.FRCore.Classes.Enums;
    using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.Enums;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;

    #endregion

    /// <summary>
    /// Пользовательский контрол содержащий информацию о текущем состоянии клиента.
    /// </summary>
    public sealed partial class InformationControl : UserControl
    {
        /// <summary>
        /// Wrap width used by WrapSmartTo for every device value label and for the notices added to
        /// the mode label.
        /// </summary>
        private const int MAX_CHARS_PER_ROW = 40;

        public InformationControl()
        {
            InitializeComponent();

            // Set once here and never refreshed afterwards.
            this.lblApplicationDescription.Text = ApplicationInfo<Program>.ApplicationDescription;
        }

        public void ApplyApplicationState (string applicationState)
        {
            // A null applicationState throws inside the lambda, and LayoutPanelAction logs that
            // instead of passing it to the caller.
            this.LayoutPanelAction(() => { this.lblApplicationState.Text = applicationState.ToLower(); });
        }

        public void ApplyEmulatorState (BaseStateChangedEventArgs baseState)
        {
            // Only four event types are handled. Any other type changes no label, but
            // LayoutPanelAction still lays out the panel.
            this.LayoutPanelAction(() =>
            {
                if (baseState is InitializationRequiredStateChangedEventArgs)
                {
                    this.ApplyInitializationRequiredContext();
                }
                else if (baseState is InitializedStateChangedEventArgs)
                {
                    var initializedState = (InitializedStateChangedEventArgs)baseState;

                    // This event carries both the device state and the shift state, so it triggers
                    // the full refresh.
                    this.ApplyInitializedContext(initializedState.KKM, initializedState.WorkSession);
                }
                else if (baseState is KKMStateChangedEventArgs)
                {
                    var kkmState = (KKMStateChangedEventArgs)baseState;

                    this.ApplyKKMContext(kkmState.KKM);
                }
                else if (baseState is WorkSessionStateChangedEventArgs)
                {
                    var workSessionState = (WorkSessionStateChangedEventArgs)baseState;

                    this.ApplyWorkSessionContext(workSessionState.WorkSession);
                }
            });
        }

        private void ApplyInitializationRequiredContext()
        {
            this.ApplyInitializationContext(false);
        }

        private void ApplyInitializedContext(KKMState kkmState, WorkSessionState workSessionState)
        {
            this.ApplyInitializationContext(true);
            this.ApplyKKMContext(kkmState);
            this.ApplyWorkSessionContext(workSessionState);
        }

        private void ApplyInitializationContext(bool initialized)
        {
            // The initialization notice is shown only when every device row is hidden, and the
            // other way round. The status row is never toggled, so it stays visible in both cases.
            this.lblInitializationRequiredCaption.Visible = !initialized;
            this.lblTaxPayerCaption.Visible = initialized;
            this.lblTaxPayer.Visible = initialized;
            this.lblKKMCashDeskCodeCaption.Visible = initialized;
            this.lblKKMCashDeskCode.Visible = initialized;
            this.lblModeCaption.Visible = initialized;
            this.lblMode.Visible = initialized;
            this.lblWorkSessionCaption.Visible = initialized;
            this.lblWorkSession.Visible = initialized;
            this.lblRNMCaption.Visible = initialized;
            this.lblRNM.Visible = initialized;
            this.lblSerialNumberCaption.Visible = initialized;
            this.lblSerialNumber.Visible = initialized;
            this.lblOFDTypeCaption.Visible = initialized;
            this.lblOFDType.Visible = initialized;
        }

        private void ApplyKKMContext(KKMState state)
        {
            this.ApplyGeneralContext(state);
            this.ApplyModeContext(state);
        }

        private void ApplyGeneralContext(KKMState state)
        {
            // Breaks long values with Environment.NewLine, preferring a space or a hyphen as the
            // break point.
            this.lblTaxPayer.Text = state.TaxPayer.WrapSmartTo(InformationControl.MAX_CHARS_PER_ROW,
                Environment.NewLine, new[] { ' ', '-' });

            this.lblKKMCashDeskCode.Text = state.KKMCashDeskCode.WrapSmartTo(InformationControl.MAX_CHARS_PER_ROW,
                Environment.NewLine, new[] { ' ', '-' });
            // The whole state goes into Tag so the click handler copies the raw value instead of
            // label text that may contain inserted line breaks.
            this.lblKKMCashDeskCode.Tag = state;

            this.lblRNM.Text = state.RNM.WrapSmartTo(InformationControl.MAX_CHARS_PER_ROW, Environment.NewLine, new[] { ' ', '-' });
            this.lblRNM.Tag = state;

            this.lblSerialNumber.Text = state.SerialNumber.WrapSmartTo(InformationControl.MAX_CHARS_PER_ROW,
                Environment.NewLine, new[] { ' ', '-' });
            this.lblSerialNumber.Tag = state;

            // Displays "(code) name". When GetByCode finds nothing, the name is empty and the
            // label reads "(code) ".
            this.lblOFDType.Text = "({0}) {1}".FillWith(state.OFDType,
                OFDType.GetByCode(state.OFDType) != null ? OFDType.GetByCode(state.OFDType).Name : string.Empty).WrapSmartTo(
                    InformationControl.MAX_CHARS_PER_ROW, Environment.NewLine, new[] { ' ', '-' });
        }

        private void ApplyModeContext(KKMState state)
        {
            // Leaving autonomous mode stops the countdown. The stale context stays in Tag but is
            // not used until the timer is started again.
            if (state.Mode != Mode.Autonomous)
            {
                this.timerOfflineModeExpiration.Stop();
            }

            if (state.Mode == Mode.Normal)
            {
                this.lblMode.Text = "нормальный";
            }
            else if (state.Mode == Mode.Autonomous)
            {
                // Stop followed by Start restarts the one-second interval from now.
                this.timerOfflineModeExpiration.Stop();
                this.timerOfflineModeExpiration.Start();

                // A new context replaces the old one, so the timer always counts down against the
                // latest state.
                this.timerOfflineModeExpiration.Tag =
                    new TimerExpirationContext<KKMState> {
                        State = state, 
                        ExpirationChanged =
                            expiresIn => {
                                var mode = "автономный";

                                // With more than 24 hours left, the label shows just "автономный".
                                // At zero or below it adds the locked notice. Between the two it
                                // adds a countdown.
                                if (expiresIn.TotalHours <= 0.0d)
                                {
                                    mode += "<br>" + "(превышен период работы в автономном режиме: <b>касса заблокирована</b>)".WrapSmartTo(MAX_CHARS_PER_ROW, "<br>", new[] { ' ' });   
                                }
                                else if (expiresIn.TotalHours <= 24.0d)
                                {
                                    // Hours are (int)TotalHours, so 19.5 hours left prints 19 in
                                    // the hours slot. The line is wrapped with "<br>" because
                                    // lblMode renders HTML.
                                    mode += "<br>" + "(период работы в автономном режиме будет превышен через: <b>{0:00}:{1:mm}</b>)".FillWith((int)expiresIn.TotalHours, expiresIn).WrapSmartTo(MAX_CHARS_PER_ROW, "<br>", new[] { ' ' });
                                }

                                // Comparing the text first means the label is only rewritten and
                                // re-laid out when the text changes, not on every one-second tick.
                                if (this.lblMode.Text != mode)
                                {
                                    this.lblMode.Text = mode;

                                    this.layoutPanel.PerformLayout();
                                }
                            }
                    };

                // Runs one tick right away so the label is filled without waiting a second.
                this.timerOfflineModeExpiration_Tick(this.timerOfflineModeExpiration, EventArgs.Empty);
            }
            else if (state.Mode == Mode.Lock)
            {
                this.lblMode.Text = "блокировка";
            }
        }

        private void ApplyWorkSessionContext(WorkSessionState state)
        {
            if (!state.IsOpen)
            {
                // A shift that is not open has no countdown, so the timer is stopped.
                this.timerWorkSessionExpiration.Stop();
            }

            if (state.IsOpen)
            {
                this.timerWorkSessionExpiration.Stop();
                this.timerWorkSessionExpiration.Start();

                // The shift expires once 24 hours have elapsed since it opened.
                this.timerWorkSessionExpiration.Tag =
                    new TimerExpirationContext<WorkSessionState> {
                        State = state, 
                        ExpirationChanged =
                            expiresIn => {
                                var workSession = string.Empty;

                                // Only two texts exist: before and after the 24-hour mark. No
                                // countdown is shown.
                                if (expiresIn.TotalHours <= 0.0d)
                                {
                                    workSession = "открыта, <b>24 часа закончились</b>";
                                }
                                else
                                {
                                    workSession = "открыта, 24 часа не кончились";
                                }

                                if (this.lblWorkSession.Text != workSession)
                                {
                                    this.lblWorkSession.Text = workSession;

                                    this.layoutPanel.PerformLayout();
                                }
                            }
                    };

                // Runs one tick right away so the label reflects the new shift at once.
                this.timerWorkSessionExpiration_Tick(this.timerWorkSessionExpiration, EventArgs.Empty);
            }
            else if (state.IsClosed)
            {
                this.lblWorkSession.Text = "закрыта";
            }
        }

        private void lblKKMCashDeskCode_MouseClick (object sender, MouseEventArgs e)
        {
            var lblKKMCashDeskCode = (LabelControl)sender;
            var state = lblKKMCashDeskCode.Tag as KKMState;
            // Tag stays null until the first device state arrives, so earlier clicks do nothing.
            if (state == null) { return; }

            Clipboard.SetText(state.KKMCashDeskCode);

            lblKKMCashDeskCode.ToolTipController.ShowHint("Код кассы скопирован в буфер обмена");
        }

        private void lblRNM_MouseClick (object sender, MouseEventArgs e)
        {
            var lblRNM = (LabelControl)sender;
            var state = lblRNM.Tag as KKMState;
            if (state == null) { return; }

            Clipboard.SetText(state.RNM);

            lblRNM.ToolTipController.ShowHint("РНМ скопирован в буфер обмена");
        }

        private void lblSerialNumber_MouseClick (object sender, MouseEventArgs e)
        {
            var lblSerialNumber = (LabelControl)sender;
            var state = lblSerialNumber.Tag as KKMState;
            if (state == null) { return; }

            Clipboard.SetText(state.SerialNumber);

            lblSerialNumber.ToolTipController.ShowHint("ЗНМ скопирован в буфер обмена");
        }

        private void lbl_MouseEnter(object sender, EventArgs e)
        {
            var lbl = (LabelControl)sender;

            // Hover color marks the clickable labels. lbl_MouseLeave puts back the default text
            // color.
            lbl.ForeColor = Color.FromArgb(108, 133, 176);
        }

        private void lbl_MouseLeave(object sender, EventArgs e)
        {
            var lbl = (LabelControl)sender;

            lbl.ForeColor = SystemColors.ControlText;
        }

        private void timerOfflineModeExpiration_Tick (object sender, EventArgs e)
        {
            var timer = (Timer)sender;
            var content = timer.Tag as TimerExpirationContext<KKMState>;
            // A timer whose Tag does not hold a context of the matching type has nothing to count,
            // so it is stopped.
            if (content == null) { timer.Stop(); return; }

            try
            {
                // Example: mode changed at 10:00 with AllowedOfflinePeriod 48 gives a deadline two
                // days later at 10:00. After that moment expiresIn is negative.
                var expirationDate = content.State.ModeChangedDateTime.AddHours(content.State.AllowedOfflinePeriod);
                var expiresIn = expirationDate.Subtract(DateTime.Now);

                content.ExpirationChanged(expiresIn);
            }
            catch (Exception ex)
            {
                // Any error, including one thrown by the callback, stops the countdown until the
                // next state update starts it again.
                Log.Error("Таймер обновления режима будет остановлен, возникла ошибка: {0}", ex);

                timer.Stop();
            }
        }

        private void timerWorkSessionExpiration_Tick (object sender, EventArgs e)
        {
            var timer = (Timer)sender;
            var content = timer.Tag as TimerExpirationContext<WorkSessionState>;
            if (content == null) { timer.Stop(); return; }

            try
            {
                // A null OpeningDateTime makes .Value throw, which lands in the catch below and
                // stops the timer.
                var expirationDate = content.State.OpeningDateTime.Value.AddHours(24);
                var expiresIn = expirationDate.Subtract(DateTime.Now);

                content.ExpirationChanged(expiresIn);
            }
            catch (Exception ex)
            {
                Log.Error("Таймер обновления смены будет остановлен, возникла ошибка: {0}", ex);

                timer.Stop();
            }
        }

        /// <summary>
        /// Errors are logged, not rethrown, so a failed update cannot break the caller. The finally
        /// block lays out the panel even after a partial change.
        /// </summary>
        private void LayoutPanelAction (Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                this.layoutPanel.PerformLayout();
            }
        }

        /// <summary>
        /// Pairs the state snapshot with the callback that formats the label. It is stored in
        /// Timer.Tag and read back by the tick handler through its generic type.
        /// </summary>
        private class TimerExpirationContext<T>
        {
            public T State { get; set; }

            public Action<TimeSpan> ExpirationChanged { get; set; }
        }
    }
}
