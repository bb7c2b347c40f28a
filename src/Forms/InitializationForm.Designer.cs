namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms
{
    partial class InitializationForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InitializationForm));
            this.pcMain = new DevExpress.XtraEditors.PanelControl();
            this.gcInitialization = new DevExpress.XtraEditors.GroupControl();
            this.teInitializationToken = new DevExpress.XtraEditors.TextEdit();
            this.lcInitializationToken = new DevExpress.XtraEditors.LabelControl();
            this.sbOk = new DevExpress.XtraEditors.SimpleButton();
            this.sbCancel = new DevExpress.XtraEditors.SimpleButton();
            this.progressPanel = new DevExpress.XtraWaitForm.ProgressPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pcMain)).BeginInit();
            this.pcMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcInitialization)).BeginInit();
            this.gcInitialization.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teInitializationToken.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pcMain
            // 
            this.pcMain.Controls.Add(this.gcInitialization);
            this.pcMain.Controls.Add(this.sbOk);
            this.pcMain.Controls.Add(this.sbCancel);
            this.pcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcMain.Location = new System.Drawing.Point(0, 0);
            this.pcMain.Name = "pcMain";
            this.pcMain.Size = new System.Drawing.Size(409, 91);
            this.pcMain.TabIndex = 0;
            // 
            // gcInitialization
            // 
            this.gcInitialization.Controls.Add(this.teInitializationToken);
            this.gcInitialization.Controls.Add(this.lcInitializationToken);
            this.gcInitialization.Location = new System.Drawing.Point(5, 5);
            this.gcInitialization.Name = "gcInitialization";
            this.gcInitialization.Size = new System.Drawing.Size(399, 50);
            this.gcInitialization.TabIndex = 0;
            this.gcInitialization.Text = "Инициализация ККМ";
            // 
            // teInitializationToken
            // 
            this.teInitializationToken.Location = new System.Drawing.Point(130, 24);
            this.teInitializationToken.Name = "teInitializationToken";
            this.teInitializationToken.Properties.NullText = "значение не указано";
            this.teInitializationToken.Size = new System.Drawing.Size(263, 20);
            this.teInitializationToken.TabIndex = 1;
            // 
            // lcInitializationToken
            // 
            this.lcInitializationToken.Location = new System.Drawing.Point(8, 27);
            this.lcInitializationToken.Name = "lcInitializationToken";
            this.lcInitializationToken.Size = new System.Drawing.Size(116, 13);
            this.lcInitializationToken.TabIndex = 0;
            this.lcInitializationToken.Text = "Токен инициализации";
            // 
            // sbOk
            // 
            this.sbOk.Location = new System.Drawing.Point(211, 61);
            this.sbOk.Name = "sbOk";
            this.sbOk.Size = new System.Drawing.Size(90, 23);
            this.sbOk.TabIndex = 1;
            this.sbOk.Text = "Далее";
            this.sbOk.Click += new System.EventHandler(this.sbOk_Click);
            // 
            // sbCancel
            // 
            this.sbCancel.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.sbCancel.Location = new System.Drawing.Point(307, 61);
            this.sbCancel.Name = "sbCancel";
            this.sbCancel.Size = new System.Drawing.Size(90, 23);
            this.sbCancel.TabIndex = 2;
            this.sbCancel.Text = "Отмена";
            this.sbCancel.Click += new System.EventHandler(this.sbCancel_Click);
            // 
            // progressPanel
            // 
            this.progressPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanel.Appearance.Options.UseBackColor = true;
            this.progressPanel.AppearanceCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.progressPanel.AppearanceCaption.Options.UseFont = true;
            this.progressPanel.AppearanceDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.progressPanel.AppearanceDescription.Options.UseFont = true;
            this.progressPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.progressPanel.Caption = "Подождите";
            this.progressPanel.Description = "Идет получение данных...";
            this.progressPanel.ImageHorzOffset = 12;
            this.progressPanel.Location = new System.Drawing.Point(110, 20);
            this.progressPanel.LookAndFeel.SkinName = "Visual Studio 2013 Light";
            this.progressPanel.LookAndFeel.UseDefaultLookAndFeel = false;
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.Size = new System.Drawing.Size(190, 50);
            this.progressPanel.TabIndex = 1;
            this.progressPanel.Visible = false;
            // 
            // InitializationForm
            // 
            this.AcceptButton = this.sbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.sbCancel;
            this.ClientSize = new System.Drawing.Size(409, 91);
            // Added before pcMain, so the panel lies on top of it and stays enabled while pcMain
            // is disabled.
            this.Controls.Add(this.progressPanel);
            this.Controls.Add(this.pcMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InitializationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NeoFiscalDriver - Инициализация";
            ((System.ComponentModel.ISupportInitialize)(this.pcMain)).EndInit();
            this.pcMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcInitialization)).EndInit();
            this.gcInitialization.ResumeLayout(false);
            this.gcInitialization.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teInitializationToken.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.PanelControl pcMain;
        private DevExpress.XtraEditors.GroupControl gcInitialization;
        private DevExpress.XtraEditors.TextEdit teInitializationToken;
        private DevExpress.XtraEditors.LabelControl lcInitializationToken;
        private DevExpress.XtraEditors.SimpleButton sbOk;
        private DevExpress.XtraEditors.SimpleButton sbCancel;
        private DevExpress.XtraWaitForm.ProgressPanel progressPanel;
    }
}
