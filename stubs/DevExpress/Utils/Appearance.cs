// Stand-in for the commercial DevExpress UI component library: appearance and format settings.

using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        Default,
        True
    }

    public enum HorzAlignment
    {
        Default,
        Far
    }

    public enum FormatType
    {
        None,
        Numeric
    }

    public enum WordWrap
    {
        Default,
        Wrap,
        NoWrap
    }

    /// <summary>
    /// Font, back colour and text options of a control. The font is used when set and the back
    /// colour when not empty; the Use* options are kept only.
    /// </summary>
    public class AppearanceObject
    {
        private Font font;
        private Color backColor;

        // The owning control redraws (and resizes) on any change.
        internal event EventHandler Changed;

        public AppearanceObject()
        {
            TextOptions = new TextOptions(this);
            Options = new AppearanceOptions(this);
        }

        public Font Font
        {
            get { return font; }
            set { font = value; OnChanged(); }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; OnChanged(); }
        }

        public TextOptions TextOptions { get; }

        public AppearanceOptions Options { get; }

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class TextOptions
    {
        private readonly AppearanceObject owner;
        private HorzAlignment hAlignment;
        private WordWrap wordWrap;

        internal TextOptions(AppearanceObject owner)
        {
            this.owner = owner;
        }

        public HorzAlignment HAlignment
        {
            get { return hAlignment; }
            set { hAlignment = value; owner.OnChanged(); }
        }

        public WordWrap WordWrap
        {
            get { return wordWrap; }
            set { wordWrap = value; owner.OnChanged(); }
        }
    }

    public class AppearanceOptions
    {
        private readonly AppearanceObject owner;
        private bool useBackColor;
        private bool useFont;

        internal AppearanceOptions(AppearanceObject owner)
        {
            this.owner = owner;
        }

        public bool UseBackColor
        {
            get { return useBackColor; }
            set { useBackColor = value; owner.OnChanged(); }
        }

        public bool UseFont
        {
            get { return useFont; }
            set { useFont = value; owner.OnChanged(); }
        }
    }

    /// <summary>Display/edit format of an editor; kept only, the editors show plain values.</summary>
    public class FormatInfo
    {
        public string FormatString { get; set; }

        public FormatType FormatType { get; set; }
    }
}
