/*
 * Shows text in a DevExpress label inside a user control that grows and shrinks to fit it; when
 * MaxCharsPerRow is positive, the Text setter splits the text into rows first.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using com.aldalin.neofiscal.Commons.Helpers.CommonObjects;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms.UserControls
{
    public sealed class ExtendedLabelControl : UserControl
    {
        private LabelControl lblText;

        public int MaxCharsPerRow { get; set; }

        public override String Text
        {
            get {
                return this.lblText.Text;
            }
            set {
                if (this.MaxCharsPerRow > 0) {
                    // The row break follows AllowHtmlString, which InitializeComponent sets to
                    // true, so rows are joined with "<br>"; spaces and hyphens are the allowed
                    // break points.
                    this.lblText.Text = value.WrapSmartTo(this.MaxCharsPerRow, this.lblText.AllowHtmlString ? "<br>" : Environment.NewLine, new char[] { ' ', '-' });
                } else {
                    this.lblText.Text = value;
                }
            }
        }

        public ExtendedLabelControl()
        {
            // Zero turns wrapping off until a caller sets a positive limit.
            this.MaxCharsPerRow = 0;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblText = new LabelControl();
            this.SuspendLayout();
            // lblText.
            this.lblText.AllowHtmlString = true;
            this.lblText.Appearance.TextOptions.WordWrap = WordWrap.NoWrap;
            this.lblText.Location = new System.Drawing.Point(3, 0);
            this.lblText.Margin = new Padding(0);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(32, 13);
            this.lblText.TabIndex = 1;
            this.lblText.Text = "[TEXT]";
            // ExtendedLabelControl.
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblText);
            this.Margin = new Padding(0);
            this.Name = "ExtendedLabelControl";
            this.Size = new System.Drawing.Size(35, 13);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
