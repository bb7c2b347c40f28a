namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms
{
	partial class PrintZReportCopyForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintZReportCopyForm));
			this.pcMain = new DevExpress.XtraEditors.PanelControl();
			this.gcParameters = new DevExpress.XtraEditors.GroupControl();
			this.spWorkSessionNumber = new DevExpress.XtraEditors.SpinEdit();
			this.lcWorkSessionNumber = new DevExpress.XtraEditors.LabelControl();
			this.sbPrint = new DevExpress.XtraEditors.SimpleButton();
			this.sbClose = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.pcMain)).BeginInit();
			this.pcMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gcParameters)).BeginInit();
			this.gcParameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spWorkSessionNumber.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// pcMain
			// 
			this.pcMain.Controls.Add(this.gcParameters);
			this.pcMain.Controls.Add(this.sbPrint);
			this.pcMain.Controls.Add(this.sbClose);
			this.pcMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pcMain.Location = new System.Drawing.Point(0, 0);
			this.pcMain.Name = "pcMain";
			this.pcMain.Size = new System.Drawing.Size(294, 91);
			this.pcMain.TabIndex = 1;
			// 
			// gcParameters
			// 
			this.gcParameters.Controls.Add(this.spWorkSessionNumber);
			this.gcParameters.Controls.Add(this.lcWorkSessionNumber);
			this.gcParameters.Location = new System.Drawing.Point(5, 5);
			this.gcParameters.Name = "gcParameters";
			this.gcParameters.Size = new System.Drawing.Size(284, 50);
			this.gcParameters.TabIndex = 0;
			this.gcParameters.Text = "Параметры";
			// 
			// spWorkSessionNumber
			// 
			this.spWorkSessionNumber.EditValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spWorkSessionNumber.EnterMoveNextControl = true;
			this.spWorkSessionNumber.Location = new System.Drawing.Point(87, 24);
			this.spWorkSessionNumber.Name = "spWorkSessionNumber";
			this.spWorkSessionNumber.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.spWorkSessionNumber.Properties.DisplayFormat.FormatString = "N";
			this.spWorkSessionNumber.Properties.EditFormat.FormatString = "N";
			this.spWorkSessionNumber.Properties.IsFloatValue = false;
			this.spWorkSessionNumber.Properties.Mask.EditMask = "d";
			this.spWorkSessionNumber.Properties.MaxValue = new decimal(new int[] {
			2147483647,
			0,
			0,
			0});
			this.spWorkSessionNumber.Properties.MinValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spWorkSessionNumber.Properties.NullText = "значение не указано";
			this.spWorkSessionNumber.Size = new System.Drawing.Size(185, 20);
			this.spWorkSessionNumber.TabIndex = 1;
			// 
			// lcWorkSessionNumber
			// 
			this.lcWorkSessionNumber.Location = new System.Drawing.Point(12, 27);
			this.lcWorkSessionNumber.Name = "lcWorkSessionNumber";
			this.lcWorkSessionNumber.Size = new System.Drawing.Size(69, 13);
			this.lcWorkSessionNumber.TabIndex = 0;
			this.lcWorkSessionNumber.Text = "Номер смены:";
			// 
			// sbPrint
			// 
			this.sbPrint.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.sbPrint.Location = new System.Drawing.Point(116, 61);
			this.sbPrint.Name = "sbPrint";
			this.sbPrint.Size = new System.Drawing.Size(80, 23);
			this.sbPrint.TabIndex = 1;
			this.sbPrint.Text = "Печать";
			this.sbPrint.Click += new System.EventHandler(this.sbPrint_Click);
			// 
			// sbClose
			// 
			this.sbClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.sbClose.Location = new System.Drawing.Point(202, 61);
			this.sbClose.Name = "sbClose";
			this.sbClose.Size = new System.Drawing.Size(80, 23);
			this.sbClose.TabIndex = 2;
			this.sbClose.Text = "Отмена";
			this.sbClose.Click += new System.EventHandler(this.sbClose_Click);
			// 
			// PrintZReportCopyForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(294, 91);
			this.Controls.Add(this.pcMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintZReportCopyForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "NeoFiscalDriver - Печать копии Z-отчета";
			((System.ComponentModel.ISupportInitialize)(this.pcMain)).EndInit();
			this.pcMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gcParameters)).EndInit();
			this.gcParameters.ResumeLayout(false);
			this.gcParameters.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spWorkSessionNumber.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		private DevExpress.XtraEditors.PanelControl pcMain;
		private DevExpress.XtraEditors.GroupControl gcParameters;
		private DevExpress.XtraEditors.SpinEdit spWorkSessionNumber;
		private DevExpress.XtraEditors.LabelControl lcWorkSessionNumber;
		private DevExpress.XtraEditors.SimpleButton sbPrint;
		private DevExpress.XtraEditors.SimpleButton sbClose;
	}
}
