// Stand-in for the commercial DevExpress UI component library: base control, panels and button,
// built on standard Windows Forms controls.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A control with a tooltip. The tooltip is a standard one (the controller's, when set) and
    /// covers the control's child controls too.
    /// </summary>
    public class BaseControl : Control, ISupportInitialize
    {
        private static readonly ToolTip DefaultTip = new ToolTip();

        private string toolTip;
        private ToolTipController toolTipController;
        private DefaultBoolean allowHtmlTextInToolTip;

        public BaseControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>When True, the tooltip's HTML tags are dropped ("&lt;br&gt;" breaks the line).</summary>
        public DefaultBoolean AllowHtmlTextInToolTip
        {
            get { return allowHtmlTextInToolTip; }
            set { allowHtmlTextInToolTip = value; ApplyToolTip(); }
        }

        public string ToolTip
        {
            get { return toolTip; }
            set { toolTip = value; ApplyToolTip(); }
        }

        public ToolTipController ToolTipController
        {
            get { return toolTipController; }
            set
            {
                SetToolTip(CurrentTip, this, null);
                toolTipController = value;
                ApplyToolTip();
            }
        }

        private ToolTip CurrentTip
        {
            get { return toolTipController != null ? toolTipController.Tip : DefaultTip; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ApplyToolTip();
        }

        private void ApplyToolTip()
        {
            // In DevExpress, True makes the tooltip render the HTML tags as formatting; this stub
            // strips them and shows plain text.
            string text = allowHtmlTextInToolTip == DefaultBoolean.True ? HtmlText.ToPlain(toolTip) : toolTip;
            SetToolTip(CurrentTip, this, text);
        }

        private static void SetToolTip(ToolTip tip, Control control, string text)
        {
            tip.SetToolTip(control, text);
            foreach (Control child in control.Controls)
            {
                SetToolTip(tip, child, text);
            }
        }
    }

    /// <summary>A plain container with a thin border (none with NoBorder).</summary>
    public class PanelControl : BaseControl
    {
        private BorderStyles borderStyle;

        public PanelControl()
        {
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw
                | ControlStyles.OptimizedDoubleBuffer, true);
            TabStop = false;
        }

        public BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (borderStyle != BorderStyles.NoBorder)
            {
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            }
        }
    }

    /// <summary>A panel with a caption bar showing its Text; children start below the bar.</summary>
    public class GroupControl : PanelControl
    {
        /// <summary>
        /// Fixed at 20 pixels in this stub; in DevExpress the caption height follows the caption
        /// font and skin.
        /// </summary>
        private const int CaptionHeight = 20;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var caption = new Rectangle(1, 1, Width - 2, CaptionHeight - 1);
            Color back = BackColor, dark = SystemColors.ControlDark;
            using (var brush = new SolidBrush(Color.FromArgb((back.R * 3 + dark.R) / 4, (back.G * 3 + dark.G) / 4,
                (back.B * 3 + dark.B) / 4)))
            {
                e.Graphics.FillRectangle(brush, caption);
            }
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, CaptionHeight, Width - 1, CaptionHeight);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            caption.Inflate(-5, 0);
            TextRenderer.DrawText(e.Graphics, Text, Font, caption, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                | TextFormatFlags.SingleLine);
        }
    }

    /// <summary>
    /// A standard Button inside. Clicking it sets the form's DialogResult (when not None) before
    /// raising Click, so AcceptButton/CancelButton and modal dialogs work as with a Button.
    /// </summary>
    public class SimpleButton : BaseControl, IButtonControl
    {
        private readonly Button button;

        public SimpleButton()
        {
            // In this stub the outer control never takes focus, and the inner Button is the tab
            // stop; a DevExpress SimpleButton is itself the focusable tab stop.
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            button = new Button { Dock = DockStyle.Fill, UseVisualStyleBackColor = true };
            button.Click += (sender, e) => OnClick(e);
            Controls.Add(button);
        }

        public DialogResult DialogResult { get; set; }

        public override string Text
        {
            get { return button == null ? base.Text : button.Text; }
            set
            {
                base.Text = value;
                if (button != null)
                {
                    button.Text = value;
                }
            }
        }

        public void NotifyDefault(bool value)
        {
            button.NotifyDefault(value);
        }

        public void PerformClick()
        {
            OnClick(EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            Form form = FindForm();
            if (form != null && DialogResult != DialogResult.None)
            {
                form.DialogResult = DialogResult;
            }
            base.OnClick(e);
        }
    }
}
