// Stand-in for the commercial DevExpress UI component library: editor enums, buttons and item
// collections.

using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Combo
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor
    }

    public enum BorderStyles
    {
        Default,
        HotFlat,
        NoBorder
    }

    public enum EditValueChangedFiringMode
    {
        Default
    }

    /// <summary>An editor button; the stand-in editors draw their own standard buttons.</summary>
    public class EditorButton
    {
        /// <summary>
        /// The kind is ignored and not stored in this stub; in DevExpress it sets the button's
        /// Kind, which picks the glyph, such as the combo arrow.
        /// </summary>
        public EditorButton(ButtonPredefines kind)
        {
        }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (var button in buttons)
            {
                Add(button);
            }
        }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        internal object Value { get; }

        internal string Description { get; }
    }

    public class RadioGroupItemCollection : ObservableCollection<RadioGroupItem>
    {
        public void AddRange(RadioGroupItem[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
    }

    public class ComboBoxItemCollection : ObservableCollection<object>
    {
        public void AddRange(object[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
    }
}
