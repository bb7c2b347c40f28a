// Stand-in for the commercial DevExpress UI component library: label with simple HTML text.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A label that sizes itself to its text, as the original does. With AllowHtmlString,
    /// "&lt;br&gt;" breaks the line, "&lt;b&gt;" is bold and tags never show; line breaks in the text
    /// always break the line. Appearance.Font is used when set. With HAlignment Far the label
    /// keeps its right edge when its size changes and draws right-aligned. Text is not wrapped
    /// further: the callers break long text themselves. Without Appearance.Font the label uses the
    /// library's default font (Tahoma 8.25), not its parent's, as the original does. A transparent
    /// label shows the background of its first opaque parent.
    /// </summary>
    public class LabelControl : BaseControl
    {
        private static readonly Graphics MeasureGraphics = CreateMeasureGraphics();
        private static readonly StringFormat Format = CreateFormat();
        private static readonly Font DefaultAppearanceFont = new Font("Tahoma", 8.25F);

        private bool allowHtmlString;
        private Font boldFont;
        private Font boldFontBase;

        public LabelControl()
        {
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw
                | ControlStyles.OptimizedDoubleBuffer, true);
            TabStop = false;
            AutoSize = true;
            Appearance.Changed += (sender, e) => TextLayoutChanged();
        }

        public bool AllowHtmlString
        {
            get { return allowHtmlString; }
            set { allowHtmlString = value; TextLayoutChanged(); }
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        private Font TextFont
        {
            get { return Appearance.Font ?? DefaultAppearanceFont; }
        }

        private Font BoldFont
        {
            get
            {
                Font font = TextFont;
                if (boldFont == null || boldFontBase != font)
                {
                    boldFont?.Dispose();
                    boldFont = new Font(font, font.Style | FontStyle.Bold);
                    boldFontBase = font;
                }
                return boldFont;
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            var lines = HtmlText.Parse(Text, allowHtmlString);
            float width = 0;
            foreach (var line in lines)
            {
                width = Math.Max(width, LineWidth(MeasureGraphics, line));
            }
            return new Size((int)Math.Ceiling(width) + (width > 0 ? 1 : 0) + Padding.Horizontal,
                LineHeight(MeasureGraphics) * lines.Count + Padding.Vertical);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (AutoSize)
            {
                Size size = GetPreferredSize(Size.Empty);
                if (Appearance.TextOptions.HAlignment == HorzAlignment.Far)
                {
                    x += width - size.Width;
                }
                width = size.Width;
                height = size.Height;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            TextLayoutChanged();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            TextLayoutChanged();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (BackColor.A == 255 || Parent == null)
            {
                base.OnPaintBackground(e);
                return;
            }
            // Only the opaque parent's background is drawn: the default way also has every parent
            // in between paint itself, and Mono's tool strip then draws its items and border
            // over the label.
            Control parent = Parent;
            Point offset = Location;
            while (parent.BackColor.A < 255 && parent.Parent != null)
            {
                offset.Offset(parent.Location);
                parent = parent.Parent;
            }
            Rectangle clip = e.ClipRectangle;
            clip.Offset(offset);
            GraphicsState state = e.Graphics.Save();
            e.Graphics.TranslateTransform(-offset.X, -offset.Y);
            InvokePaintBackground(parent, new PaintEventArgs(e.Graphics, clip));
            e.Graphics.Restore(state);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            int lineHeight = LineHeight(g);
            float y = Padding.Top;
            using (var brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            {
                foreach (var line in HtmlText.Parse(Text, allowHtmlString))
                {
                    float x = Appearance.TextOptions.HAlignment == HorzAlignment.Far
                        ? Width - Padding.Right - 1 - LineWidth(g, line)
                        : Padding.Left;
                    foreach (var run in line)
                    {
                        Font font = run.Bold ? BoldFont : TextFont;
                        g.DrawString(run.Text, font, brush, x, y, Format);
                        x += g.MeasureString(run.Text, font, PointF.Empty, Format).Width;
                    }
                    y += lineHeight;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                boldFont?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void TextLayoutChanged()
        {
            // Re-applies the bounds so an auto-sized label takes its new text size.
            SetBoundsCore(Left, Top, Width, Height, BoundsSpecified.Size);
            Invalidate();
        }

        private float LineWidth(Graphics g, List<TextRun> line)
        {
            float width = 0;
            foreach (var run in line)
            {
                width += g.MeasureString(run.Text, run.Bold ? BoldFont : TextFont, PointF.Empty, Format).Width;
            }
            return width;
        }

        private int LineHeight(Graphics g)
        {
            return (int)Math.Ceiling(Math.Max(TextFont.GetHeight(g), BoldFont.GetHeight(g)));
        }

        private static Graphics CreateMeasureGraphics()
        {
            Graphics graphics = Graphics.FromImage(new Bitmap(1, 1));
            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            return graphics;
        }

        private static StringFormat CreateFormat()
        {
            var format = (StringFormat)StringFormat.GenericTypographic.Clone();
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            return format;
        }
    }
}
