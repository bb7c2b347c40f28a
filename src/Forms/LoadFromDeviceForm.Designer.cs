namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms
{
	partial class LoadFromDeviceForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadFromDeviceForm));
			this.pcMain = new DevExpress.XtraEditors.PanelControl();
			this.gcParameters = new DevExpress.XtraEditors.GroupControl();
			this.lcDescription = new DevExpress.XtraEditors.LabelControl();
			this.sbLoad = new DevExpress.XtraEditors.SimpleButton();
			this.sbClose = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.pcMain)).BeginInit();
			this.pcMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gcParameters)).BeginInit();
			this.gcParameters.SuspendLayout();
			this.SuspendLayout();
			// 
			// pcMain
			// 
			this.pcMain.Controls.Add(this.gcParameters);
			this.pcMain.Controls.Add(this.sbLoad);
			this.pcMain.Controls.Add(this.sbClose);
			this.pcMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pcMain.Location = new System.Drawing.Point(0, 0);
			this.pcMain.Name = "pcMain";
			this.pcMain.Size = new System.Drawing.Size(354, 91);
			this.pcMain.TabIndex = 1;
			// 
			// gcParameters
			// 
			this.gcParameters.Controls.Add(this.lcDescription);
			this.gcParameters.Location = new System.Drawing.Point(5, 5);
			this.gcParameters.Name = "gcParameters";
			this.gcParameters.Size = new System.Drawing.Size(344, 50);
			this.gcParameters.TabIndex = 0;
			this.gcParameters.Text = "Таблицы устройства";
			// 
			// lcDescription
			// 
			this.lcDescription.Location = new System.Drawing.Point(12, 27);
			this.lcDescription.Name = "lcDescription";
			this.lcDescription.Size = new System.Drawing.Size(320, 13);
			this.lcDescription.TabIndex = 0;
			this.lcDescription.Text = "Загрузить таблицы с устройства в фискальную память";
			// 
			// sbLoad
			// 
			this.sbLoad.Location = new System.Drawing.Point(176, 61);
			this.sbLoad.Name = "sbLoad";
			this.sbLoad.Size = new System.Drawing.Size(80, 23);
			this.sbLoad.TabIndex = 1;
			this.sbLoad.Text = "Загрузить";
			this.sbLoad.Click += new System.EventHandler(this.sbLoad_Click);
			// 
			// sbClose
			// 
			this.sbClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.sbClose.Location = new System.Drawing.Point(262, 61);
			this.sbClose.Name = "sbClose";
			this.sbClose.Size = new System.Drawing.Size(80, 23);
			this.sbClose.TabIndex = 2;
			this.sbClose.Text = "Закрыть";
			this.sbClose.Click += new System.EventHandler(this.sbClose_Click);
			// 
			// LoadFromDeviceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(354, 91);
			this.Controls.Add(this.pcMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoadFromDeviceForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "NeoFiscalDriver - Загрузка таблиц с устройства";
			((System.ComponentModel.ISupportInitialize)(this.pcMain)).EndInit();
			this.pcMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gcParameters)).EndInit();
			this.gcParameters.ResumeLayout(false);
			this.gcParameters.PerformLayout();
			this.ResumeLayout(false);
		}

		private DevExpress.XtraEditors.PanelControl pcMain;
		private DevExpress.XtraEditors.GroupControl gcParameters;
		private DevExpress.XtraEditors.LabelControl lcDescription;
		private DevExpress.XtraEditors.SimpleButton sbLoad;
		private DevExpress.XtraEditors.SimpleButton sbClose;
	}
}
