/*
 * Shows a cash register's initialization data in read-only fields and, when the user presses
 * Confirm, sends that data back through the initialization manager carried in the event args. The
 * constructor copies each field of the view into a text box. The Confirm handler passes four
 * callbacks to DoAsync: show progress, call ConfirmInitialization, close with Yes, and handle the
 * error. An OnlineFiscalizationException leaves the dialog open so the user can retry. Any other
 * error, or Cancel, closes it with No.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.aldalin.neofiscal.Commons.Helpers.CommonObjects;
using com.aldalin.neofiscal.Commons.Logging;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args;
using com.aldalin.neofiscaldriver.FRCore.Classes.Enums;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Exceptions;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Helpers;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraWaitForm;
using com.aldalin.neofiscaldriver.FRCore.FiscalizationService;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms
{
    public class ConfirmationForm : Form
    {
        /// <summary>
        /// Source of the InitializationManager used by the Confirm handler; the token and the view
        /// below are passed to ConfirmInitialization unchanged.
        /// </summary>
        private readonly InitializationRequiredStateChangedEventArgs initializationRequiredState;
        private readonly string initializationToken;
        private readonly KKMInitializationView initializationData;

        private PanelControl pcMain;
        private GroupControl gcKKMInfo;
        private TextEdit teTaxPayer;
        private LabelControl lcTaxPayer;
        private SimpleButton sbCancel;
        private SimpleButton sbOk;
        private TextEdit teCashDeskCode;
        private LabelControl lcCashDeskCode;
        private TextEdit teSerialNumber;
        private LabelControl lcSerialNumber;
        private TextEdit teRNM;
        private LabelControl lcRNM;
        private TextEdit teBIN;
        private LabelControl lcBIN;
        private TextEdit teSuperviseTaxation;
        private LabelControl lcSuperviseTaxation;
        private TextEdit teDepartment;
        private LabelControl lcDepartment;
        private TextEdit teAddress;
        private LabelControl lcAddress;
        private ProgressPanel progressPanel;
        private TextEdit teShortAddress;
        private LabelControl lcShortAddress;
        private TextEdit teOFDType;
        private LabelControl lcOFDType;
        private IContainer components = null;

        public ConfirmationForm(InitializationRequiredStateChangedEventArgs initializationRequiredState, string initializationToken, KKMInitializationView initializationData)
        {
            this.initializationRequiredState = initializationRequiredState;
            this.initializationToken = initializationToken;
            this.initializationData = initializationData;

            InitializeComponent();

            teRNM.Text = initializationData.RNM;
            teSerialNumber.Text = initializationData.SerialNumber;
            teTaxPayer.Text = initializationData.TaxPayer;
            teBIN.Text = initializationData.BIN;
            teSuperviseTaxation.Text = initializationData.Taxation;
            teDepartment.Text = initializationData.Department;
            teCashDeskCode.Text = initializationData.CashDeskCode;
            teAddress.Text = initializationData.Address;
            teShortAddress.Text = initializationData.ShortAddress;

            // Выбираем код ОФД по умолчанию (если от ОФД ничего не пришло, хотя поле обязательное)
            string ofdCode = initializationData.OFDType ?? OFDType.KTC.Code;
            teOFDType.Text = "({0}) {1}".FillWith(ofdCode, OFDType.GetByCode(ofdCode) != null ? OFDType.GetByCode(ofdCode).Name : string.Empty);
        }

        private void sbOk_Click(object sender, EventArgs e)
        {
            // Callback roles follow their position: the first runs before the work, the second is
            // the confirmation call, the third runs on success and the fourth receives the
            // exception.
            this.DoAsync(() => { this.ShowProgressPanel(); }, () => {
                initializationRequiredState.InitializationManager.ConfirmInitialization(initializationToken, initializationData);
            }, () => {
                // DialogResult is set before Close so the caller reads Yes; the progress panel is
                // hidden afterwards to restore the close button and the panel state.
                this.DialogResult = DialogResult.Yes;
                this.Close();
                this.HideProgressPanel();
            }, exception => {
                this.HideProgressPanel();
                Log.Error("Подтверждение инициализации ККМ завершилось с ошибкой: \n{0}", exception);
                // Only this branch leaves the form open with DialogResult untouched, so the user
                // can press Confirm again; both other branches close the dialog with No.
                if (exception is OnlineFiscalizationException)
                {
                    MessageBox.Show(
                        "При обращении к сервису фискализатора возникла ошибка, попробуйте отправить запрос еще раз",
                        "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    if (exception is FiscalizationException)
                    {
                        // Long messages are cut to 300 characters with "..." appended so the
                        // message box stays readable.
                        MessageBox.Show(exception.Message.Truncate(300, "..."), "Ошибка", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("При попытке подтверждения инициалиации ККМ произошла ошибка", "Ошибка", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    this.DialogResult = DialogResult.No;
                    this.Close();
                }
            });
        }

        private void sbCancel_Click(object sender, EventArgs e)
        {
            // Sets No explicitly, so the caller sees the same result as after a failed
            // confirmation.
            this.DialogResult = DialogResult.No;
            this.Close();
        }
        /// <summary>
        /// Blocks the window's close button and every control in the main panel while the
        /// confirmation runs, so it cannot be started twice or abandoned midway; HideProgressPanel
        /// undoes exactly these three steps.
        /// </summary>
        private void ShowProgressPanel()
        {
            this.DisableCloseButton();
            progressPanel.Visible = true;
            pcMain.Enabled = false;
        }

        private void HideProgressPanel()
        {
            this.EnableCloseButton();
            progressPanel.Visible = false;
            pcMain.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every text box is read-only, shows a placeholder when it has no value, and moves focus
        /// onward on Enter; only the two buttons take input.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfirmationForm));
            this.pcMain = new PanelControl();
            this.gcKKMInfo = new GroupControl();
            this.teOFDType = new TextEdit();
            this.lcOFDType = new LabelControl();
            this.teShortAddress = new TextEdit();
            this.progressPanel = new ProgressPanel();
            this.lcShortAddress = new LabelControl();
            this.teAddress = new TextEdit();
            this.lcAddress = new LabelControl();
            this.teDepartment = new TextEdit();
            this.lcDepartment = new LabelControl();
            this.teSuperviseTaxation = new TextEdit();
            this.lcSuperviseTaxation = new LabelControl();
            this.teBIN = new TextEdit();
            this.lcBIN = new LabelControl();
            this.teRNM = new TextEdit();
            this.lcRNM = new LabelControl();
            this.teSerialNumber = new TextEdit();
            this.lcSerialNumber = new LabelControl();
            this.teCashDeskCode = new TextEdit();
            this.lcCashDeskCode = new LabelControl();
            this.teTaxPayer = new TextEdit();
            this.lcTaxPayer = new LabelControl();
            this.sbCancel = new SimpleButton();
            this.sbOk = new SimpleButton();
            ((ISupportInitialize)(this.pcMain)).BeginInit();
            this.pcMain.SuspendLayout();
            ((ISupportInitialize)(this.gcKKMInfo)).BeginInit();
            this.gcKKMInfo.SuspendLayout();
            ((ISupportInitialize)(this.teOFDType.Properties)).BeginInit();
            ((ISupportInitialize)(this.teShortAddress.Properties)).BeginInit();
            ((ISupportInitialize)(this.teAddress.Properties)).BeginInit();
            ((ISupportInitialize)(this.teDepartment.Properties)).BeginInit();
            ((ISupportInitialize)(this.teSuperviseTaxation.Properties)).BeginInit();
            ((ISupportInitialize)(this.teBIN.Properties)).BeginInit();
            ((ISupportInitialize)(this.teRNM.Properties)).BeginInit();
            ((ISupportInitialize)(this.teSerialNumber.Properties)).BeginInit();
            ((ISupportInitialize)(this.teCashDeskCode.Properties)).BeginInit();
            ((ISupportInitialize)(this.teTaxPayer.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pcMain
            // 
            this.pcMain.Controls.Add(this.gcKKMInfo);
            this.pcMain.Controls.Add(this.sbCancel);
            this.pcMain.Controls.Add(this.sbOk);
            this.pcMain.Dock = DockStyle.Fill;
            this.pcMain.Location = new Point(0, 0);
            this.pcMain.Name = "pcMain";
            this.pcMain.Size = new Size(409, 326);
            this.pcMain.TabIndex = 0;
            // 
            // gcKKMInfo
            // 
            this.gcKKMInfo.Controls.Add(this.teOFDType);
            this.gcKKMInfo.Controls.Add(this.lcOFDType);
            this.gcKKMInfo.Controls.Add(this.teShortAddress);
            this.gcKKMInfo.Controls.Add(this.progressPanel);
            this.gcKKMInfo.Controls.Add(this.lcShortAddress);
            this.gcKKMInfo.Controls.Add(this.teAddress);
            this.gcKKMInfo.Controls.Add(this.lcAddress);
            this.gcKKMInfo.Controls.Add(this.teDepartment);
            this.gcKKMInfo.Controls.Add(this.lcDepartment);
            this.gcKKMInfo.Controls.Add(this.teSuperviseTaxation);
            this.gcKKMInfo.Controls.Add(this.lcSuperviseTaxation);
            this.gcKKMInfo.Controls.Add(this.teBIN);
            this.gcKKMInfo.Controls.Add(this.lcBIN);
            this.gcKKMInfo.Controls.Add(this.teRNM);
            this.gcKKMInfo.Controls.Add(this.lcRNM);
            this.gcKKMInfo.Controls.Add(this.teSerialNumber);
            this.gcKKMInfo.Controls.Add(this.lcSerialNumber);
            this.gcKKMInfo.Controls.Add(this.teCashDeskCode);
            this.gcKKMInfo.Controls.Add(this.lcCashDeskCode);
            this.gcKKMInfo.Controls.Add(this.teTaxPayer);
            this.gcKKMInfo.Controls.Add(this.lcTaxPayer);
            this.gcKKMInfo.Location = new Point(5, 5);
            this.gcKKMInfo.Name = "gcKKMInfo";
            this.gcKKMInfo.Size = new Size(399, 282);
            this.gcKKMInfo.TabIndex = 0;
            this.gcKKMInfo.Text = "Информация о ККМ";
            // 
            // teOFDType
            // 
            this.teOFDType.EnterMoveNextControl = true;
            this.teOFDType.Location = new Point(117, 24);
            this.teOFDType.Name = "teOFDType";
            this.teOFDType.Properties.NullText = "значение не указано";
            this.teOFDType.Properties.ReadOnly = true;
            this.teOFDType.Size = new Size(276, 20);
            this.teOFDType.TabIndex = 0;
            // 
            // lcOFDType
            // 
            this.lcOFDType.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.lcOFDType.Location = new Point(87, 27);
            this.lcOFDType.Name = "lcOFDType";
            this.lcOFDType.Size = new Size(24, 13);
            this.lcOFDType.TabIndex = 14;
            this.lcOFDType.Text = "ОФД";
            // 
            // teShortAddress
            // 
            this.teShortAddress.EnterMoveNextControl = true;
            this.teShortAddress.Location = new Point(116, 257);
            this.teShortAddress.Name = "teShortAddress";
            this.teShortAddress.Properties.NullText = "значение не указано";
            this.teShortAddress.Properties.ReadOnly = true;
            this.teShortAddress.Size = new Size(276, 20);
            this.teShortAddress.TabIndex = 10;
            // 
            // progressPanel
            // 
            this.progressPanel.Appearance.BackColor = Color.Transparent;
            this.progressPanel.Appearance.Options.UseBackColor = true;
            this.progressPanel.AppearanceCaption.Font = new Font("Microsoft Sans Serif", 12F);
            this.progressPanel.AppearanceCaption.Options.UseFont = true;
            this.progressPanel.AppearanceDescription.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.progressPanel.AppearanceDescription.Options.UseFont = true;
            this.progressPanel.BorderStyle = BorderStyles.HotFlat;
            this.progressPanel.Caption = "Подождите";
            this.progressPanel.Description = "Идет подтверждение...";
            this.progressPanel.ImageHorzOffset = 12;
            this.progressPanel.Location = new Point(104, 116);
            this.progressPanel.LookAndFeel.SkinName = "Visual Studio 2013 Light";
            this.progressPanel.LookAndFeel.UseDefaultLookAndFeel = false;
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.Size = new Size(190, 50);
            this.progressPanel.TabIndex = 5;
            this.progressPanel.Visible = false;
            // 
            // lcShortAddress
            // 
            this.lcShortAddress.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.lcShortAddress.Location = new Point(29, 260);
            this.lcShortAddress.Name = "lcShortAddress";
            this.lcShortAddress.Size = new Size(82, 13);
            this.lcShortAddress.TabIndex = 0;
            this.lcShortAddress.Text = "Короткий адрес";
            // 
            // teAddress
            // 
            this.teAddress.EnterMoveNextControl = true;
            this.teAddress.Location = new Point(117, 231);
            this.teAddress.Name = "teAddress";
            this.teAddress.Properties.NullText = "значение не указано";
            this.teAddress.Properties.ReadOnly = true;
            this.teAddress.Size = new Size(276, 20);
            this.teAddress.TabIndex = 9;
            // 
            // lcAddress
            // 
            this.lcAddress.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.lcAddress.Location = new Point(80, 234);
            this.lcAddress.Name = "lcAddress";
            this.lcAddress.Size = new Size(31, 13);
            this.lcAddress.TabIndex = 22;
            this.lcAddress.Text = "Адрес";
            // 
            // teDepartment
            // 
            this.teDepartment.EnterMoveNextControl = true;
            this.teDepartment.Location = new Point(117, 179);
            this.teDepartment.Name = "teDepartment";
            this.teDepartment.Properties.NullText = "значение не указано";
            this.teDepartment.Properties.ReadOnly = true;
            this.teDepartment.Size = new Size(276, 20);
            this.teDepartment.TabIndex = 7;
            // 
            // lcDepartment
            // 
            this.lcDepartment.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.lcDepartment.Location = new Point(31, 182);
            this.lcDepartment.Name = "lcDepartment";
            this.lcDepartment.Size = new Size(80, 13);
            this.lcDepartment.TabIndex = 20;
            this.lcDepartment.Text = "Подразделение";
            // 
            // teSuperviseTaxation
            // 
            this.teSuperviseTaxation.EnterMoveNextControl = true;
            this.teSuperviseTaxation.Location = new Point(117, 153);
            this.teSuperviseTaxation.Name = "teSuperviseTaxation";
            this.teSuperviseTaxation.Properties.NullText = "значение не указано";
            this.teSuperviseTaxation.Properties.ReadOnly = true;
            this.teSuperviseTaxation.Size = new Size(276, 20);
            this.teSuperviseTaxation.TabIndex = 6;
            // 
            // lcSuperviseTaxation
            // 
            this.lcSuperviseTaxation.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.lcSuperviseTaxation.Location = new Point(51, 149);
            this.lcSuperviseTaxation.Name = "lcSuperviseTaxation";
            this.lcSuperviseTaxation.Size = new Size(60, 26);
            this.lcSuperviseTaxation.TabIndex = 19;
            this.lcSuperviseTaxation.Text = "Налоговое \r\nуправление";
            // 
            // teBIN
            // 
            this.teBIN.EnterMoveNextControl = true;
            this.teBIN.Location = new Point(117, 127);
            this.teBIN.Name = "teBIN";
            this.teBIN.Properties.NullText = "значение не указано";
            this.teBIN.Properties.ReadOnly = true;
            this.teBIN.Size = new Size(276, 20);
            this.teBIN.TabIndex = 4;
            // 
            // lcBIN
            // 
            this.lcBIN.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.lcBIN.Location = new Point(66, 130);
            this.lcBIN.Name = "lcBIN";
            this.lcBIN.Size = new Size(45, 13);
            this.lcBIN.TabIndex = 18;
            this.lcBIN.Text = "ИИН/БИН";
            // 
            // teRNM
            // 
            this.teRNM.EnterMoveNextControl = true;
            this.teRNM.Location = new Point(117, 50);
            this.teRNM.Name = "teRNM";
            this.teRNM.Properties.NullText = "значение не указано";
            this.teRNM.Properties.ReadOnly = true;
            this.teRNM.Size = new Size(276, 20);
            this.teRNM.TabIndex = 1;
            // 
            // lcRNM
            // 
            this.lcRNM.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.lcRNM.Location = new Point(90, 53);
            this.lcRNM.Name = "lcRNM";
            this.lcRNM.Size = new Size(21, 13);
            this.lcRNM.TabIndex = 15;
            this.lcRNM.Text = "РНМ";
            // 
            // teSerialNumber
            // 
            this.teSerialNumber.EnterMoveNextControl = true;
            this.teSerialNumber.Location = new Point(117, 75);
            this.teSerialNumber.Name = "teSerialNumber";
            this.teSerialNumber.Properties.NullText = "значение не указано";
            this.teSerialNumber.Properties.ReadOnly = true;
            this.teSerialNumber.Size = new Size(276, 20);
            this.teSerialNumber.TabIndex = 2;
            // 
            // lcSerialNumber
            // 
            this.lcSerialNumber.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.lcSerialNumber.Location = new Point(24, 78);
            this.lcSerialNumber.Name = "lcSerialNumber";
            this.lcSerialNumber.Size = new Size(87, 13);
            this.lcSerialNumber.TabIndex = 16;
            this.lcSerialNumber.Text = "Заводской номер";
            // 
            // teCashDeskCode
            // 
            this.teCashDeskCode.EnterMoveNextControl = true;
            this.teCashDeskCode.Location = new Point(117, 205);
            this.teCashDeskCode.Name = "teCashDeskCode";
            this.teCashDeskCode.Properties.NullText = "значение не указано";
            this.teCashDeskCode.Properties.ReadOnly = true;
            this.teCashDeskCode.Size = new Size(276, 20);
            this.teCashDeskCode.TabIndex = 8;
            // 
            // lcCashDeskCode
            // 
            this.lcCashDeskCode.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.lcCashDeskCode.Location = new Point(58, 208);
            this.lcCashDeskCode.Name = "lcCashDeskCode";
            this.lcCashDeskCode.Size = new Size(53, 13);
            this.lcCashDeskCode.TabIndex = 21;
            this.lcCashDeskCode.Text = "Код кассы";
            // 
            // teTaxPayer
            // 
            this.teTaxPayer.EnterMoveNextControl = true;
            this.teTaxPayer.Location = new Point(117, 101);
            this.teTaxPayer.Name = "teTaxPayer";
            this.teTaxPayer.Properties.NullText = "значение не указано";
            this.teTaxPayer.Properties.ReadOnly = true;
            this.teTaxPayer.Size = new Size(276, 20);
            this.teTaxPayer.TabIndex = 3;
            // 
            // lcTaxPayer
            // 
            this.lcTaxPayer.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            this.lcTaxPayer.Location = new Point(12, 104);
            this.lcTaxPayer.Name = "lcTaxPayer";
            this.lcTaxPayer.Size = new Size(99, 13);
            this.lcTaxPayer.TabIndex = 17;
            this.lcTaxPayer.Text = "Налогоплательщик";
            // 
            // sbCancel
            // 
            this.sbCancel.DialogResult = DialogResult.Cancel;
            this.sbCancel.Location = new Point(307, 293);
            this.sbCancel.Name = "sbCancel";
            this.sbCancel.Size = new Size(90, 23);
            this.sbCancel.TabIndex = 2;
            this.sbCancel.Text = "Отмена";
            this.sbCancel.Click += new EventHandler(this.sbCancel_Click);
            // 
            // sbOk
            // 
            this.sbOk.Location = new Point(211, 293);
            this.sbOk.Name = "sbOk";
            this.sbOk.Size = new Size(90, 23);
            this.sbOk.TabIndex = 1;
            this.sbOk.Text = "Подтвердить";
            this.sbOk.Click += new EventHandler(this.sbOk_Click);
            // 
            // ConfirmationForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(409, 326);
            this.Controls.Add(this.pcMain);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmationForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "NeoFiscalDriver - Подтверждение";
            ((ISupportInitialize)(this.pcMain)).EndInit();
            this.pcMain.ResumeLayout(false);
            ((ISupportInitialize)(this.gcKKMInfo)).EndInit();
            this.gcKKMInfo.ResumeLayout(false);
            this.gcKKMInfo.PerformLayout();
            ((ISupportInitialize)(this.teOFDType.Properties)).EndInit();
            ((ISupportInitialize)(this.teShortAddress.Properties)).EndInit();
            ((ISupportInitialize)(this.teAddress.Properties)).EndInit();
            ((ISupportInitialize)(this.teDepartment.Properties)).EndInit();
            ((ISupportInitialize)(this.teSuperviseTaxation.Properties)).EndInit();
            ((ISupportInitialize)(this.teBIN.Properties)).EndInit();
            ((ISupportInitialize)(this.teRNM.Properties)).EndInit();
            ((ISupportInitialize)(this.teSerialNumber.Properties)).EndInit();
            ((ISupportInitialize)(this.teCashDeskCode.Properties)).EndInit();
            ((ISupportInitialize)(this.teTaxPayer.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
