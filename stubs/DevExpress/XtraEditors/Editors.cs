// Stand-in for the commercial DevExpress UI component library: value editors, built on the
// standard Windows Forms TextBox, ComboBox, NumericUpDown and RadioButton.

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// An editor of one value. EditValue keeps exactly the object put in (the inner controls show
    /// it) until the user changes it; EditValueChanged is raised on every change, from code too.
    /// </summary>
    public class BaseEdit : BaseControl
    {
        private object editValue;
        private bool quiet;

        public BaseEdit()
        {
            // The inner controls take the focus; this one only holds them.
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        public object EditValue
        {
            get { return editValue; }
            set { SetEditValue(value, false); }
        }

        /// <summary>Enter moves the focus to the next control.</summary>
        public bool EnterMoveNextControl { get; set; }

        public event EventHandler EditValueChanged;

        /// <summary>
        /// Stores the value. A value from code is shown in the inner controls; a value read from
        /// them (fromEditor) is not shown back. Ignored while the inner controls are being set.
        /// </summary>
        internal void SetEditValue(object value, bool fromEditor)
        {
            if (quiet)
            {
                return;
            }
            bool changed = !Equals(editValue, value);
            editValue = value;
            if (!fromEditor)
            {
                ShowEditValue();
            }
            OnEditValueStored();
            if (changed)
            {
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Shows EditValue in the inner controls.</summary>
        internal void ShowEditValue()
        {
            Quietly(ShowValue);
        }

        /// <summary>Runs the action with the inner controls' change events ignored.</summary>
        internal void Quietly(Action action)
        {
            quiet = true;
            try
            {
                action();
            }
            finally
            {
                quiet = false;
            }
        }

        internal virtual void ShowValue()
        {
        }

        internal virtual void OnEditValueStored()
        {
        }

        internal void AttachInput(Control input)
        {
            input.KeyDown += (sender, e) =>
            {
                if (EnterMoveNextControl && e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    SelectNextOutside();
                }
            };
        }

        // The next control in tab order that is not inside this editor.
        private void SelectNextOutside()
        {
            Control root = FindForm();
            if (root == null)
            {
                return;
            }
            Control next = this;
            do
            {
                next = root.GetNextControl(next, true) ?? root.GetNextControl(null, true);
            }
            while (next != null && next != this && (Contains(next) || !next.CanSelect || !next.TabStop));
            if (next != null && next != this)
            {
                next.Select();
            }
        }
    }

    /// <summary>
    /// A TextBox inside. Properties.NullText shows (grey) when there is no value (null or empty
    /// text) and the editor is not focused. The height follows the inner control.
    /// </summary>
    public class TextEdit : BaseEdit
    {
        private readonly RepositoryItemTextEdit properties;
        private readonly Label nullTextLabel;

        public TextEdit() : this(new TextBox(), new RepositoryItemTextEdit())
        {
            Editor.TextChanged += (sender, e) => SetEditValue(Editor.Text, true);
        }

        internal TextEdit(Control editor, RepositoryItemTextEdit properties)
        {
            this.properties = properties;
            Editor = editor;
            editor.Dock = DockStyle.Top;
            nullTextLabel = new Label
            {
                AutoSize = false,
                TextAlign = ContentAlignment.MiddleLeft,
                ForeColor = SystemColors.GrayText,
                Visible = false
            };
            nullTextLabel.MouseDown += (sender, e) => NullTextClicked();
            // Form scaling resizes the label after this editor: put it back in place.
            nullTextLabel.SizeChanged += (sender, e) => UpdateNullText();
            Controls.Add(editor);
            Controls.Add(nullTextLabel);
            nullTextLabel.BringToFront();
            editor.SizeChanged += (sender, e) => Height = editor.Height;
            WatchFocus(editor);
            AttachInput(editor);
            properties.Changed += (sender, e) => ApplyProperties();
            ApplyProperties();
            Height = editor.Height;
        }

        public RepositoryItemTextEdit Properties
        {
            get { return properties; }
        }

        public override string Text
        {
            get { return Editor == null ? base.Text : Editor.Text; }
            set { EditValue = value; }
        }

        internal Control Editor { get; }

        internal override void ShowValue()
        {
            Editor.Text = EditValue?.ToString() ?? string.Empty;
        }

        internal override void OnEditValueStored()
        {
            UpdateNullText();
        }

        internal virtual void ApplyProperties()
        {
            var textBox = Editor as TextBoxBase;
            if (textBox != null)
            {
                textBox.ReadOnly = properties.ReadOnly;
            }
            nullTextLabel.Text = properties.NullText;
            UpdateNullText();
        }

        internal void UpdateNullText()
        {
            // Leaves the drop-down or spin buttons uncovered.
            int buttons = Editor is TextBoxBase ? 0 : SystemInformation.VerticalScrollBarWidth;
            nullTextLabel.SetBounds(3, 3, Math.Max(0, Width - 6 - buttons), Math.Max(0, Editor.Height - 6));
            nullTextLabel.BackColor = Editor.BackColor;
            nullTextLabel.Visible = !string.IsNullOrEmpty(properties.NullText) && !Editor.ContainsFocus
                && (EditValue == null || Editor.Text.Length == 0);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Deferred: moving the focus while it is being set is undone on Mono.
            BeginInvoke(new Action(() => Editor.Focus()));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateNullText();
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, Editor != null ? Editor.Height : height, specified);
        }

        // The inner control or its parts (the text box of a NumericUpDown) gaining or losing focus.
        private void WatchFocus(Control control)
        {
            control.GotFocus += (sender, e) => UpdateNullText();
            control.LostFocus += (sender, e) => UpdateNullText();
            foreach (Control child in control.Controls)
            {
                WatchFocus(child);
            }
        }

        private void NullTextClicked()
        {
            Editor.Focus();
            var comboBox = Editor as ComboBox;
            if (comboBox != null)
            {
                comboBox.DroppedDown = true;
            }
        }
    }

    /// <summary>
    /// A ComboBox inside; TextEditStyles.DisableTextEditor makes it a drop-down list. EditValue is
    /// shown by selecting the item equal to it (or with the same text, so the number 2 selects
    /// the item "2"); a value that matches no item leaves nothing selected.
    /// </summary>
    public class ComboBoxEdit : TextEdit
    {
        public ComboBoxEdit() : base(new ComboBox(), new RepositoryItemComboBox())
        {
            Combo.SelectedIndexChanged += (sender, e) =>
            {
                if (Combo.SelectedIndex >= 0)
                {
                    SetEditValue(Combo.SelectedItem, true);
                }
            };
            Combo.TextChanged += (sender, e) =>
            {
                if (Combo.DropDownStyle == ComboBoxStyle.DropDown && Combo.SelectedIndex < 0)
                {
                    SetEditValue(Combo.Text, true);
                }
            };
        }

        public new RepositoryItemComboBox Properties
        {
            get { return (RepositoryItemComboBox)base.Properties; }
        }

        /// <summary>The selected item, or null. Setting an item not in the list sets EditValue to null.</summary>
        public object SelectedItem
        {
            get { return Combo.SelectedIndex >= 0 ? Combo.SelectedItem : null; }
            set
            {
                int index = Properties.Items.IndexOf(value);
                EditValue = index >= 0 ? Properties.Items[index] : null;
            }
        }

        private ComboBox Combo
        {
            get { return (ComboBox)Editor; }
        }

        internal override void ShowValue()
        {
            int index = Properties.Items.IndexOf(EditValue);
            if (index < 0 && EditValue != null)
            {
                string text = EditValue.ToString();
                index = Properties.Items.ToList().FindIndex(item => item != null && item.ToString() == text);
            }
            Combo.SelectedIndex = index;
            if (index < 0 && Combo.DropDownStyle == ComboBoxStyle.DropDown)
            {
                Combo.Text = EditValue?.ToString() ?? string.Empty;
            }
        }

        internal override void ApplyProperties()
        {
            Quietly(() =>
            {
                Combo.DropDownStyle = Properties.TextEditStyle == TextEditStyles.DisableTextEditor
                    ? ComboBoxStyle.DropDownList
                    : ComboBoxStyle.DropDown;
                Combo.MaxDropDownItems = Math.Max(1, Properties.DropDownRows);
                if (!Combo.Items.Cast<object>().SequenceEqual(Properties.Items))
                {
                    Combo.Items.Clear();
                    Combo.Items.AddRange(Properties.Items.ToArray());
                }
            });
            ShowEditValue();
            base.ApplyProperties();
        }
    }

    /// <summary>
    /// A NumericUpDown inside. Value stays within Properties.MinValue..MaxValue (both 0: no
    /// limits) and is whole unless IsFloatValue. EditValue is the decimal value.
    /// </summary>
    public class SpinEdit : TextEdit
    {
        public SpinEdit() : base(new NumericUpDown(), new RepositoryItemSpinEdit())
        {
            Spin.ValueChanged += (sender, e) => SetEditValue(Spin.Value, true);
        }

        public new RepositoryItemSpinEdit Properties
        {
            get { return (RepositoryItemSpinEdit)base.Properties; }
        }

        public decimal Value
        {
            get { return Spin.Value; }
            set { EditValue = Limit(value); }
        }

        private NumericUpDown Spin
        {
            get { return (NumericUpDown)Editor; }
        }

        internal override void ShowValue()
        {
            if (EditValue != null)
            {
                Spin.Value = Limit(Convert.ToDecimal(EditValue));
            }
        }

        internal override void ApplyProperties()
        {
            // The value follows the new limits (and EditValue with it).
            bool limited = Properties.MinValue != 0 || Properties.MaxValue != 0;
            Spin.Minimum = decimal.MinValue;
            Spin.Maximum = limited ? Properties.MaxValue : decimal.MaxValue;
            Spin.Minimum = limited ? Properties.MinValue : decimal.MinValue;
            Spin.DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
            Spin.Increment = Properties.Increment;
            if (!Properties.IsFloatValue && Spin.Value != Math.Round(Spin.Value))
            {
                Spin.Value = Limit(Spin.Value);
            }
            base.ApplyProperties();
        }

        private decimal Limit(decimal value)
        {
            if (!Properties.IsFloatValue)
            {
                value = Math.Round(value);
            }
            return Math.Min(Math.Max(value, Spin.Minimum), Spin.Maximum);
        }
    }

    /// <summary>
    /// Radio buttons for Properties.Items, one under the other. EditValue is the checked item's
    /// value; a value of no item leaves none checked.
    /// </summary>
    public class RadioGroup : BaseEdit
    {
        public RadioGroup()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw
                | ControlStyles.OptimizedDoubleBuffer, true);
            Properties.Changed += (sender, e) => ApplyProperties();
        }

        public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();

        internal override void ShowValue()
        {
            foreach (RadioButton button in Controls)
            {
                button.Checked = Equals(((RadioGroupItem)button.Tag).Value, EditValue);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int count = Controls.Count;
            for (int i = 0; i < count; i++)
            {
                int top = Height * i / count;
                Controls[i].SetBounds(4, top, Math.Max(0, Width - 8), Height * (i + 1) / count - top);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Properties.BorderStyle != BorderStyles.NoBorder)
            {
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            }
        }

        private void ApplyProperties()
        {
            if (Properties.Appearance.BackColor != Color.Empty)
            {
                BackColor = Properties.Appearance.BackColor;
            }
            while (Controls.Count > 0)
            {
                Controls[0].Dispose();
            }
            foreach (var item in Properties.Items)
            {
                var button = new RadioButton { Text = item.Description, Tag = item };
                button.CheckedChanged += (sender, e) =>
                {
                    if (button.Checked)
                    {
                        SetEditValue(item.Value, true);
                    }
                };
                AttachInput(button);
                Controls.Add(button);
            }
            ShowEditValue();
            PerformLayout();
            Invalidate();
        }
    }
}
