// Stand-in for the commercial DevExpress UI component library: editor settings ("repository
// items", the Properties of an editor). Every change is passed on to the owning editor.

using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : ISupportInitialize
    {
        private string nullText;
        private bool readOnly;

        internal event EventHandler Changed;

        public string NullText
        {
            get { return nullText; }
            set { nullText = value; OnChanged(); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; OnChanged(); }
        }

        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

        /// <summary>
        /// Only stored here, raising no Changed, unlike NullText and ReadOnly; in DevExpress this
        /// decides whether the user may clear the editor to null.
        /// </summary>
        public DefaultBoolean AllowNullInput { get; set; }

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public FormatInfo EditFormat { get; } = new FormatInfo();

        public MaskProperties Mask { get; } = new MaskProperties();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles textEditStyle;

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set { textEditStyle = value; OnChanged(); }
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private int dropDownRows = 7;

        public RepositoryItemComboBox()
        {
            Items.CollectionChanged += (sender, e) => OnChanged();
        }

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

        public int DropDownRows
        {
            get { return dropDownRows; }
            set { dropDownRows = value; OnChanged(); }
        }
    }

    /// <summary>MinValue and MaxValue both 0 (the default) mean no limits.</summary>
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal increment = 1;
        private bool isFloatValue = true;
        private decimal maxValue;
        private decimal minValue;

        public decimal Increment
        {
            get { return increment; }
            set { increment = value; OnChanged(); }
        }

        public bool IsFloatValue
        {
            get { return isFloatValue; }
            set { isFloatValue = value; OnChanged(); }
        }

        public decimal MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; OnChanged(); }
        }

        public decimal MinValue
        {
            get { return minValue; }
            set { minValue = value; OnChanged(); }
        }
    }

    public class RepositoryItemRadioGroup : ISupportInitialize
    {
        private BorderStyles borderStyle;

        internal event EventHandler Changed;

        public RepositoryItemRadioGroup()
        {
            Appearance.Changed += (sender, e) => OnChanged();
            Items.CollectionChanged += (sender, e) => OnChanged();
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; OnChanged(); }
        }

        /// <summary>
        /// Only stored here, raising no Changed; in DevExpress it places the radio glyph relative
        /// to each item's caption.
        /// </summary>
        public HorzAlignment GlyphAlignment { get; set; }

        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
