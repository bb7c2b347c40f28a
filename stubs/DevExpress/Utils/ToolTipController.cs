// Stand-in for the commercial DevExpress UI component library: tooltip controller, over a
// standard Windows Forms ToolTip.

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum ToolTipLocation
    {
        Default,
        TopCenter
    }

    public class ToolTipController : Component
    {
        internal ToolTip Tip { get; } = new ToolTip();

        public ToolTipController(IContainer container)
        {
            container?.Add(this);
        }

        public int AutoPopDelay
        {
            get { return Tip.AutoPopDelay; }
            set { Tip.AutoPopDelay = value; }
        }

        public int InitialDelay
        {
            get { return Tip.InitialDelay; }
            set { Tip.InitialDelay = value; }
        }

        public int ReshowDelay
        {
            get { return Tip.ReshowDelay; }
            set { Tip.ReshowDelay = value; }
        }

        public ToolTipLocation ToolTipLocation { get; set; }

        /// <summary>
        /// Shows the text at the mouse cursor for AutoPopDelay, in a small window of its own: Mono's
        /// ToolTip.Show fails for a control hosted in a menu, whose top level is not a form.
        /// </summary>
        public void ShowHint(string toolTip)
        {
            var hint = new HintWindow(toolTip, new Point(Cursor.Position.X, Cursor.Position.Y + (ToolTipLocation == ToolTipLocation.TopCenter ? -24 : 20)));
            var timer = new Timer { Interval = AutoPopDelay > 0 ? AutoPopDelay : 2500 };
            timer.Tick += delegate
            {
                timer.Dispose();
                hint.Dispose();
            };
            hint.Show();
            timer.Start();
        }

        private class HintWindow : Form
        {
            public HintWindow(string text, Point location)
            {
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                TopMost = true;
                StartPosition = FormStartPosition.Manual;
                BackColor = SystemColors.Info;
                var label = new Label { Text = text, AutoSize = true, ForeColor = SystemColors.InfoText, Location = new Point(3, 3) };
                Controls.Add(label);
                ClientSize = new Size(label.PreferredWidth + 6, label.PreferredHeight + 6);
                Location = location;
            }

            // The hint must not take the focus from the menu it describes.
            protected override bool ShowWithoutActivation
            {
                get { return true; }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Tip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
