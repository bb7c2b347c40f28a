namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms.UserControls
{
    partial class InformationControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblKKMCashDeskCode = new DevExpress.XtraEditors.LabelControl();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.lblTaxPayer = new DevExpress.XtraEditors.LabelControl();
            this.lblApplicationDescription = new DevExpress.XtraEditors.LabelControl();
            this.lblInitializationRequiredCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblKKMCashDeskCodeCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblTaxPayerCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblApplicationStatusCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblRNMCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblModeCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblSerialNumberCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblWorkSessionCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblOFDTypeCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblApplicationState = new DevExpress.XtraEditors.LabelControl();
            this.lblRNM = new DevExpress.XtraEditors.LabelControl();
            this.lblMode = new DevExpress.XtraEditors.LabelControl();
            this.lblSerialNumber = new DevExpress.XtraEditors.LabelControl();
            this.lblWorkSession = new DevExpress.XtraEditors.LabelControl();
            this.lblOFDType = new DevExpress.XtraEditors.LabelControl();
            this.timerWorkSessionExpiration = new System.Windows.Forms.Timer(this.components);
            this.timerOfflineModeExpiration = new System.Windows.Forms.Timer(this.components);
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutPanel
            // 
            this.layoutPanel.AutoSize = true;
            this.layoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanel.ColumnCount = 2;
            this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutPanel.Controls.Add(this.lblKKMCashDeskCode, 1, 3);
            this.layoutPanel.Controls.Add(this.lblTaxPayer, 1, 2);
            this.layoutPanel.Controls.Add(this.lblApplicationDescription, 0, 0);
            this.layoutPanel.Controls.Add(this.lblInitializationRequiredCaption, 0, 1);
            this.layoutPanel.Controls.Add(this.lblKKMCashDeskCodeCaption, 0, 3);
            this.layoutPanel.Controls.Add(this.lblTaxPayerCaption, 0, 2);
            this.layoutPanel.Controls.Add(this.lblApplicationStatusCaption, 0, 7);
            this.layoutPanel.Controls.Add(this.lblRNMCaption, 0, 4);
            this.layoutPanel.Controls.Add(this.lblModeCaption, 0, 8);
            this.layoutPanel.Controls.Add(this.lblSerialNumberCaption, 0, 5);
            this.layoutPanel.Controls.Add(this.lblWorkSessionCaption, 0, 9);
            this.layoutPanel.Controls.Add(this.lblOFDTypeCaption, 0, 6);
            this.layoutPanel.Controls.Add(this.lblApplicationState, 1, 7);
            this.layoutPanel.Controls.Add(this.lblRNM, 1, 4);
            this.layoutPanel.Controls.Add(this.lblMode, 1, 8);
            this.layoutPanel.Controls.Add(this.lblSerialNumber, 1, 5);
            this.layoutPanel.Controls.Add(this.lblWorkSession, 1, 9);
            this.layoutPanel.Controls.Add(this.lblOFDType, 1, 6);
            this.layoutPanel.Location = new System.Drawing.Point(0, 0);
            this.layoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.RowCount = 10;
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.Size = new System.Drawing.Size(286, 172);
            this.layoutPanel.TabIndex = 0;
            // 
            // lblKKMCashDeskCode
            // 
            this.lblKKMCashDeskCode.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblKKMCashDeskCode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblKKMCashDeskCode.Location = new System.Drawing.Point(115, 68);
            this.lblKKMCashDeskCode.Margin = new System.Windows.Forms.Padding(4, 1, 0, 1);
            this.lblKKMCashDeskCode.Name = "lblKKMCashDeskCode";
            this.lblKKMCashDeskCode.Size = new System.Drawing.Size(0, 13);
            this.lblKKMCashDeskCode.TabIndex = 5;
            this.lblKKMCashDeskCode.ToolTip = "Нажмите, чтобы скопировать код кассы в буфер обмена";
            this.lblKKMCashDeskCode.ToolTipController = this.toolTipController;
            this.lblKKMCashDeskCode.Visible = false;
            this.lblKKMCashDeskCode.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblKKMCashDeskCode_MouseClick);
            this.lblKKMCashDeskCode.MouseEnter += new System.EventHandler(this.lbl_MouseEnter);
            this.lblKKMCashDeskCode.MouseLeave += new System.EventHandler(this.lbl_MouseLeave);
            // 
            // toolTipController
            // 
            this.toolTipController.AutoPopDelay = 2500;
            this.toolTipController.InitialDelay = 700;
            this.toolTipController.ReshowDelay = 200;
            this.toolTipController.ToolTipLocation = DevExpress.Utils.ToolTipLocation.TopCenter;
            // 
            // lblTaxPayer
            // 
            this.lblTaxPayer.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblTaxPayer.Location = new System.Drawing.Point(115, 53);
            this.lblTaxPayer.Margin = new System.Windows.Forms.Padding(4, 1, 0, 1);
            this.lblTaxPayer.Name = "lblTaxPayer";
            this.lblTaxPayer.Size = new System.Drawing.Size(0, 13);
            this.lblTaxPayer.TabIndex = 3;
            this.lblTaxPayer.Visible = false;
            // 
            // lblApplicationDescription
            // 
            this.lblApplicationDescription.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.layoutPanel.SetColumnSpan(this.lblApplicationDescription, 2);
            this.lblApplicationDescription.Location = new System.Drawing.Point(0, 3);
            this.lblApplicationDescription.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.lblApplicationDescription.Name = "lblApplicationDescription";
            this.lblApplicationDescription.Size = new System.Drawing.Size(0, 13);
            this.lblApplicationDescription.TabIndex = 0;
            // 
            // lblInitializationRequiredCaption
            // 
            this.lblInitializationRequiredCaption.AllowHtmlString = true;
            this.lblInitializationRequiredCaption.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.layoutPanel.SetColumnSpan(this.lblInitializationRequiredCaption, 2);
            this.lblInitializationRequiredCaption.Location = new System.Drawing.Point(8, 22);
            this.lblInitializationRequiredCaption.Margin = new System.Windows.Forms.Padding(8, 3, 0, 4);
            this.lblInitializationRequiredCaption.Name = "lblInitializationRequiredCaption";
            this.lblInitializationRequiredCaption.Size = new System.Drawing.Size(278, 26);
            this.lblInitializationRequiredCaption.TabIndex = 1;
            this.lblInitializationRequiredCaption.Text = "<b>Данная копия</b> клиентского модуля системы<br>\"Программный Фискализатор\" <b>не инициализирована</b>";
            this.lblInitializationRequiredCaption.Visible = false;
            // 
            // lblKKMCashDeskCodeCaption
            // 
            this.lblKKMCashDeskCodeCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblKKMCashDeskCodeCaption.Location = new System.Drawing.Point(54, 68);
            this.lblKKMCashDeskCodeCaption.Margin = new System.Windows.Forms.Padding(8, 1, 0, 1);
            this.lblKKMCashDeskCodeCaption.Name = "lblKKMCashDeskCodeCaption";
            this.lblKKMCashDeskCodeCaption.Size = new System.Drawing.Size(57, 13);
            this.lblKKMCashDeskCodeCaption.TabIndex = 4;
            this.lblKKMCashDeskCodeCaption.Text = "Код кассы:";
            this.lblKKMCashDeskCodeCaption.Visible = false;
            // 
            // lblTaxPayerCaption
            // 
            this.lblTaxPayerCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTaxPayerCaption.Location = new System.Drawing.Point(8, 53);
            this.lblTaxPayerCaption.Margin = new System.Windows.Forms.Padding(8, 1, 0, 1);
            this.lblTaxPayerCaption.Name = "lblTaxPayerCaption";
            this.lblTaxPayerCaption.Size = new System.Drawing.Size(103, 13);
            this.lblTaxPayerCaption.TabIndex = 2;
            this.lblTaxPayerCaption.Text = "Налогоплательщик:";
            this.lblTaxPayerCaption.Visible = false;
            // 
            // lblApplicationStatusCaption
            // 
            this.lblApplicationStatusCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblApplicationStatusCaption.Location = new System.Drawing.Point(71, 128);
            this.lblApplicationStatusCaption.Margin = new System.Windows.Forms.Padding(8, 1, 0, 1);
            this.lblApplicationStatusCaption.Name = "lblApplicationStatusCaption";
            this.lblApplicationStatusCaption.Size = new System.Drawing.Size(40, 13);
            this.lblApplicationStatusCaption.TabIndex = 12;
            this.lblApplicationStatusCaption.Text = "Статус:";
            // 
            // lblRNMCaption
            // 
            this.lblRNMCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRNMCaption.Location = new System.Drawing.Point(86, 83);
            this.lblRNMCaption.Margin = new System.Windows.Forms.Padding(8, 1, 0, 1);
            this.lblRNMCaption.Name = "lblRNMCaption";
            this.lblRNMCaption.Size = new System.Drawing.Size(25, 13);
            this.lblRNMCaption.TabIndex = 6;
            this.lblRNMCaption.Text = "РНМ:";
            this.lblRNMCaption.Visible = false;
            // 
            // lblModeCaption
            // 
            this.lblModeCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblModeCaption.Location = new System.Drawing.Point(34, 143);
            this.lblModeCaption.Margin = new System.Windows.Forms.Padding(8, 1, 0, 1);
            this.lblModeCaption.Name = "lblModeCaption";
            this.lblModeCaption.Size = new System.Drawing.Size(77, 13);
            this.lblModeCaption.TabIndex = 14;
            this.lblModeCaption.Text = "Режим работы:";
            this.lblModeCaption.Visible = false;
            // 
            // lblSerialNumberCaption
            // 
            this.lblSerialNumberCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSerialNumberCaption.Location = new System.Drawing.Point(86, 98);
            this.lblSerialNumberCaption.Margin = new System.Windows.Forms.Padding(8, 1, 0, 1);
            this.lblSerialNumberCaption.Name = "lblSerialNumberCaption";
            this.lblSerialNumberCaption.Size = new System.Drawing.Size(25, 13);
            this.lblSerialNumberCaption.TabIndex = 8;
            this.lblSerialNumberCaption.Text = "ЗНМ:";
            this.lblSerialNumberCaption.Visible = false;
            // 
            // lblWorkSessionCaption
            // 
            this.lblWorkSessionCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblWorkSessionCaption.Location = new System.Drawing.Point(19, 158);
            this.lblWorkSessionCaption.Margin = new System.Windows.Forms.Padding(8, 1, 0, 1);
            this.lblWorkSessionCaption.Name = "lblWorkSessionCaption";
            this.lblWorkSessionCaption.Size = new System.Drawing.Size(92, 13);
            this.lblWorkSessionCaption.TabIndex = 16;
            this.lblWorkSessionCaption.Text = "Состояние смены:";
            this.lblWorkSessionCaption.Visible = false;
            // 
            // lblOFDTypeCaption
            // 
            this.lblOFDTypeCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOFDTypeCaption.Location = new System.Drawing.Point(83, 113);
            this.lblOFDTypeCaption.Margin = new System.Windows.Forms.Padding(8, 1, 0, 1);
            this.lblOFDTypeCaption.Name = "lblOFDTypeCaption";
            this.lblOFDTypeCaption.Size = new System.Drawing.Size(28, 13);
            this.lblOFDTypeCaption.TabIndex = 10;
            this.lblOFDTypeCaption.Text = "ОФД:";
            this.lblOFDTypeCaption.Visible = false;
            // 
            // lblApplicationState
            // 
            this.lblApplicationState.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblApplicationState.Location = new System.Drawing.Point(115, 128);
            this.lblApplicationState.Margin = new System.Windows.Forms.Padding(4, 1, 0, 1);
            this.lblApplicationState.Name = "lblApplicationState";
            this.lblApplicationState.Size = new System.Drawing.Size(0, 13);
            this.lblApplicationState.TabIndex = 13;
            // 
            // lblRNM
            // 
            this.lblRNM.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblRNM.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblRNM.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblRNM.Location = new System.Drawing.Point(115, 83);
            this.lblRNM.Margin = new System.Windows.Forms.Padding(4, 1, 0, 1);
            this.lblRNM.Name = "lblRNM";
            this.lblRNM.Size = new System.Drawing.Size(0, 0);
            this.lblRNM.TabIndex = 7;
            this.lblRNM.ToolTip = "Нажмите, чтобы скопировать РНМ в буфер обмена";
            this.lblRNM.ToolTipController = this.toolTipController;
            this.lblRNM.Visible = false;
            this.lblRNM.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblRNM_MouseClick);
            this.lblRNM.MouseEnter += new System.EventHandler(this.lbl_MouseEnter);
            this.lblRNM.MouseLeave += new System.EventHandler(this.lbl_MouseLeave);
            // 
            // lblMode
            // 
            this.lblMode.AllowHtmlString = true;
            this.lblMode.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblMode.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblMode.Location = new System.Drawing.Point(115, 143);
            this.lblMode.Margin = new System.Windows.Forms.Padding(4, 1, 0, 1);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(0, 0);
            this.lblMode.TabIndex = 15;
            this.lblMode.Visible = false;
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblSerialNumber.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblSerialNumber.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSerialNumber.Location = new System.Drawing.Point(115, 98);
            this.lblSerialNumber.Margin = new System.Windows.Forms.Padding(4, 1, 0, 1);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(0, 0);
            this.lblSerialNumber.TabIndex = 9;
            this.lblSerialNumber.ToolTip = "Нажмите, чтобы скопировать ЗНМ в буфер обмена";
            this.lblSerialNumber.ToolTipController = this.toolTipController;
            this.lblSerialNumber.Visible = false;
            this.lblSerialNumber.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblSerialNumber_MouseClick);
            this.lblSerialNumber.MouseEnter += new System.EventHandler(this.lbl_MouseEnter);
            this.lblSerialNumber.MouseLeave += new System.EventHandler(this.lbl_MouseLeave);
            // 
            // lblWorkSession
            // 
            this.lblWorkSession.AllowHtmlString = true;
            this.lblWorkSession.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblWorkSession.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblWorkSession.Location = new System.Drawing.Point(115, 158);
            this.lblWorkSession.Margin = new System.Windows.Forms.Padding(4, 1, 0, 1);
            this.lblWorkSession.Name = "lblWorkSession";
            this.lblWorkSession.Size = new System.Drawing.Size(0, 0);
            this.lblWorkSession.TabIndex = 17;
            this.lblWorkSession.Visible = false;
            // 
            // lblOFDType
            // 
            this.lblOFDType.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblOFDType.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblOFDType.Location = new System.Drawing.Point(115, 113);
            this.lblOFDType.Margin = new System.Windows.Forms.Padding(4, 1, 0, 1);
            this.lblOFDType.Name = "lblOFDType";
            this.lblOFDType.Size = new System.Drawing.Size(0, 0);
            this.lblOFDType.TabIndex = 11;
            this.lblOFDType.Visible = false;
            // 
            // timerWorkSessionExpiration
            // 
            this.timerWorkSessionExpiration.Interval = 1000;
            this.timerWorkSessionExpiration.Tick += new System.EventHandler(this.timerWorkSessionExpiration_Tick);
            // 
            // timerOfflineModeExpiration
            // 
            this.timerOfflineModeExpiration.Interval = 1000;
            this.timerOfflineModeExpiration.Tick += new System.EventHandler(this.timerOfflineModeExpiration_Tick);
            // 
            // InformationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.layoutPanel);
            this.DoubleBuffered = true;
            this.Name = "InformationControl";
            this.Size = new System.Drawing.Size(286, 172);
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel layoutPanel;
        private DevExpress.XtraEditors.LabelControl lblTaxPayerCaption;
        private DevExpress.XtraEditors.LabelControl lblKKMCashDeskCodeCaption;
        private DevExpress.XtraEditors.LabelControl lblApplicationStatusCaption;
        private DevExpress.XtraEditors.LabelControl lblModeCaption;
        private DevExpress.Utils.ToolTipController toolTipController;
        private DevExpress.XtraEditors.LabelControl lblInitializationRequiredCaption;
        private DevExpress.XtraEditors.LabelControl lblApplicationDescription;
        private DevExpress.XtraEditors.LabelControl lblMode;
        private DevExpress.XtraEditors.LabelControl lblApplicationState;
        private DevExpress.XtraEditors.LabelControl lblKKMCashDeskCode;
        private DevExpress.XtraEditors.LabelControl lblTaxPayer;
        private DevExpress.XtraEditors.LabelControl lblWorkSessionCaption;
        private System.Windows.Forms.Timer timerWorkSessionExpiration;
        private System.Windows.Forms.Timer timerOfflineModeExpiration;
        private DevExpress.XtraEditors.LabelControl lblWorkSession;
        private DevExpress.XtraEditors.LabelControl lblOFDTypeCaption;
        private DevExpress.XtraEditors.LabelControl lblRNMCaption;
        private DevExpress.XtraEditors.LabelControl lblSerialNumberCaption;
        private DevExpress.XtraEditors.LabelControl lblRNM;
        private DevExpress.XtraEditors.LabelControl lblSerialNumber;
        private DevExpress.XtraEditors.LabelControl lblOFDType;
    }
}
