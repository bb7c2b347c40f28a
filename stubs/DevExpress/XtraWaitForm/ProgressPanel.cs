// Stand-in for the commercial DevExpress UI component library: wait indicator panel with a
// caption, a description and a small turning dot wheel.

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraWaitForm
{
    public class ProgressPanel : Control
    {
        private const int WheelSize = 24;
        private const int Dots = 8;

        private readonly Timer timer = new Timer { Interval = 100 };
        private int step;
        private BorderStyles borderStyle;
        private string caption;
        private string description;
        private int imageHorzOffset;

        public ProgressPanel()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            timer.Tick += (sender, e) => { step = (step + 1) % Dots; Invalidate(); };
            Appearance.Changed += (sender, e) =>
            {
                if (Appearance.BackColor != Color.Empty)
                {
                    BackColor = Appearance.BackColor;
                }
            };
            AppearanceCaption.Changed += (sender, e) => Invalidate();
            AppearanceDescription.Changed += (sender, e) => Invalidate();
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();

        public AppearanceObject AppearanceDescription { get; } = new AppearanceObject();

        public BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; Invalidate(); }
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; Invalidate(); }
        }

        public string Description
        {
            get { return description; }
            set { description = value; Invalidate(); }
        }

        public int ImageHorzOffset
        {
            get { return imageHorzOffset; }
            set { imageHorzOffset = value; Invalidate(); }
        }

        /// <summary>
        /// LookAndFeel is never read in this stub, so skin and style settings do not change how the
        /// panel is painted, unlike DevExpress, where the panel is drawn by its look-and-feel skin.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            timer.Enabled = Visible;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            timer.Enabled = Visible;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            if (borderStyle != BorderStyles.NoBorder)
            {
                g.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            }

            // The wheel: dots on a circle, the current one dark and the others fading.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float centerX = imageHorzOffset + WheelSize / 2f;
            float centerY = Height / 2f;
            for (int i = 0; i < Dots; i++)
            {
                double angle = 2 * Math.PI * i / Dots;
                float x = centerX + (float)Math.Cos(angle) * (WheelSize / 2f - 3);
                float y = centerY + (float)Math.Sin(angle) * (WheelSize / 2f - 3);
                int age = (step - i + Dots) % Dots;
                using (var brush = new SolidBrush(Color.FromArgb(255 - age * 25, SystemColors.Highlight)))
                {
                    g.FillEllipse(brush, x - 2.5f, y - 2.5f, 5, 5);
                }
            }

            Font captionFont = AppearanceCaption.Font ?? Font;
            Font descriptionFont = AppearanceDescription.Font ?? Font;
            int textLeft = imageHorzOffset + WheelSize + 8;
            int captionHeight = captionFont.Height;
            int textTop = (Height - captionHeight - descriptionFont.Height) / 2;
            // Both texts are drawn in the control's ForeColor, and the ForeColor set in
            // AppearanceCaption or AppearanceDescription is ignored in this stub, unlike
            // DevExpress, which draws each text in the color of its own appearance.
            TextRenderer.DrawText(g, caption, captionFont, new Point(textLeft, textTop), ForeColor);
            TextRenderer.DrawText(g, description, descriptionFont, new Point(textLeft, textTop + captionHeight), ForeColor);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
