namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms
{
	partial class PrintDocumentCopyForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintDocumentCopyForm));
			this.pcMain = new DevExpress.XtraEditors.PanelControl();
			this.gcParameters = new DevExpress.XtraEditors.GroupControl();
			this.spDocumentNumber = new DevExpress.XtraEditors.SpinEdit();
			this.lcDocumentNumber = new DevExpress.XtraEditors.LabelControl();
			this.sbPrint = new DevExpress.XtraEditors.SimpleButton();
			this.sbClose = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.pcMain)).BeginInit();
			this.pcMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gcParameters)).BeginInit();
			this.gcParameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spDocumentNumber.Properties)).BeginInit();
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
			this.gcParameters.Controls.Add(this.spDocumentNumber);
			this.gcParameters.Controls.Add(this.lcDocumentNumber);
			this.gcParameters.Location = new System.Drawing.Point(5, 5);
			this.gcParameters.Name = "gcParameters";
			this.gcParameters.Size = new System.Drawing.Size(284, 50);
			this.gcParameters.TabIndex = 0;
			this.gcParameters.Text = "Параметры";
			// 
			// spDocumentNumber
			// 
			this.spDocumentNumber.EditValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spDocumentNumber.EnterMoveNextControl = true;
			this.spDocumentNumber.Location = new System.Drawing.Point(106, 24);
			this.spDocumentNumber.Name = "spDocumentNumber";
			this.spDocumentNumber.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.spDocumentNumber.Properties.DisplayFormat.FormatString = "N";
			this.spDocumentNumber.Properties.EditFormat.FormatString = "N";
			this.spDocumentNumber.Properties.IsFloatValue = false;
			this.spDocumentNumber.Properties.Mask.EditMask = "d";
			this.spDocumentNumber.Properties.MaxValue = new decimal(new int[] {
			2147483647,
			0,
			0,
			0});
			this.spDocumentNumber.Properties.MinValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spDocumentNumber.Properties.NullText = "значение не указано";
			this.spDocumentNumber.Size = new System.Drawing.Size(166, 20);
			this.spDocumentNumber.TabIndex = 1;
			// 
			// lcDocumentNumber
			// 
			this.lcDocumentNumber.Location = new System.Drawing.Point(12, 27);
			this.lcDocumentNumber.Name = "lcDocumentNumber";
			this.lcDocumentNumber.Size = new System.Drawing.Size(88, 13);
			this.lcDocumentNumber.TabIndex = 0;
			this.lcDocumentNumber.Text = "Номер документа:";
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
			// PrintDocumentCopyForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(294, 91);
			this.Controls.Add(this.pcMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintDocumentCopyForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "NeoFiscalDriver - Печать копии документа";
			((System.ComponentModel.ISupportInitialize)(this.pcMain)).EndInit();
			this.pcMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gcParameters)).EndInit();
			this.gcParameters.ResumeLayout(false);
			this.gcParameters.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spDocumentNumber.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		private DevExpress.XtraEditors.PanelControl pcMain;
		private DevExpress.XtraEditors.GroupControl gcParameters;
		private DevExpress.XtraEditors.SpinEdit spDocumentNumber;
		private DevExpress.XtraEditors.LabelControl lcDocumentNumber;
		private DevExpress.XtraEditors.SimpleButton sbPrint;
		private DevExpress.XtraEditors.SimpleButton sbClose;
	}
}
