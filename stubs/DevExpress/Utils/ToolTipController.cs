// Stand-in for the commercial DevExpress UI component library: tooltip controller, over a
// standard Windows Forms ToolTip.

using System.Collections.Generic;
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
        // Controls whose ToolTipController is this one; ShowHint shows at the one under the cursor.
        private readonly List<Control> controls = new List<Control>();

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

        /// <summary>Shows the text as a tooltip at the mouse cursor for AutoPopDelay.</summary>
        public void ShowHint(string toolTip)
        {
            Control target = null;
            foreach (var control in controls)
            {
                if (control.IsHandleCreated && control.Visible
                    && control.RectangleToScreen(control.ClientRectangle).Contains(Cursor.Position))
                {
                    target = control;
                }
            }
            if (target == null)
            {
                return;
            }
            Point point = target.PointToClient(Cursor.Position);
            point.Offset(0, ToolTipLocation == ToolTipLocation.TopCenter ? -24 : 20);
            Tip.Show(toolTip, target, point, AutoPopDelay);
        }

        internal void Attach(Control control)
        {
            controls.Add(control);
        }

        internal void Detach(Control control)
        {
            controls.Remove(control);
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
