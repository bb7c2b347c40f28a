using System.Windows.Forms;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms.UserControls
{
    /// <summary>
    /// Reports itself as never focused and never selectable, so the hosted control cannot take
    /// focus or selection inside the toolbar.
    /// </summary>
    public class CustomToolStripControlHost : ToolStripControlHost
    {
        public override bool Focused
        {
            get { return false; }
        }
        public override bool CanSelect
        {
            get { return false; }
        }

        public CustomToolStripControlHost(Control control) : base(control) { }
        public CustomToolStripControlHost(Control control, string name) : base(control, name) { }

        /// <summary>
        /// Mono keeps the hosted control at the size of the first layout and never enlarges it
        /// with the item, which cuts off the information rows; the control follows the item here.
        /// </summary>
        protected override void OnBoundsChanged()
        {
            if (Control != null)
                Control.Size = Size;
            base.OnBoundsChanged();
        }
    }
}
