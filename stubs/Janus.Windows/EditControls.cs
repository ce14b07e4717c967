// Stand-in for the Janus Windows edit controls (Janus.Windows.EditControls, Janus.Windows.GridEX.EditControls),
// built on WinForms: Button, CheckBox, ComboBox, GroupBox, ProgressBar, TextBox, NumericUpDown, MaskedTextBox.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    public enum BackgroundStyle { Default, Panel }
    public enum ComboStyle { Combo, DropDownList }
    public enum ImageHorizontalAlignment { Default, Center }
    public enum TextAlignment { Center, Near, Far }

    public class UIButton : Button
    {
        private ToolTip m_Tip;
        private string m_ToolTipText;
        private TextAlignment m_Align = TextAlignment.Center;

        public TextAlignment TextHorizontalAlignment
        {
            get { return m_Align; }
            set { m_Align = value; TextAlign = value == TextAlignment.Near ? ContentAlignment.MiddleLeft : value == TextAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter; }
        }
        public string ToolTipText
        {
            get { return m_ToolTipText; }
            set { m_ToolTipText = value; (m_Tip ?? (m_Tip = new ToolTip())).SetToolTip(this, value); }
        }
    }

    public class UICheckBox : CheckBox { }

    public class UIProgressBar : ProgressBar { }

    public class UIGroupBox : GroupBox, ISupportInitialize
    {
        /// <summary>
        /// BackgroundStyle and VisualStyle are only stored in this stub and change nothing that is
        /// drawn, unlike the Janus group box, which paints itself by them.
        /// </summary>
        public BackgroundStyle BackgroundStyle { get; set; }
        public Janus.Windows.UI.Dock.PanelVisualStyle VisualStyle { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The picker part of a UIColorButton; its MoreColorsButtonClick handler chooses the colour.</summary>
    public class UIColorPicker : Control
    {
        public Janus.Windows.UI.BorderStyle BorderStyle { get; set; }
        public event EventHandler MoreColorsButtonClick;
        internal bool RaiseMoreColors(object sender)
        {
            if (MoreColorsButtonClick == null) return false;
            MoreColorsButtonClick(sender, EventArgs.Empty);
            return true;
        }
    }

    /// <summary>A button showing SelectedColor; a click lets the user pick another colour.</summary>
    public class UIColorButton : Button
    {
        private Color m_Color;

        public UIColorButton() { ColorPicker = new UIColorPicker(); }
        public UIColorPicker ColorPicker { get; }
        public Janus.Windows.UI.Appearance Appearance { get; set; }
        public ImageHorizontalAlignment ImageHorizontalAlignment { get; set; }
        public bool UseColorName { get; set; }
        public Color SelectedColor { get { return m_Color; } set { m_Color = value; BackColor = value; } }

        /// <summary>Lets the user choose: through the picker's MoreColorsButtonClick handler, else a ColorDialog.</summary>
        internal void PickColor()
        {
            if (ColorPicker.RaiseMoreColors(this)) return;
            using (ColorDialog dlg = new ColorDialog { Color = m_Color })
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK) SelectedColor = dlg.Color;
        }

        protected override void OnClick(EventArgs e) { PickColor(); base.OnClick(e); }
    }

    public class UIFormatStyle
    {
        public int Alpha { get; set; }
    }

    public class UIComboBoxItem
    {
        public string Text { get; set; }
        public object Value { get; set; }
        public bool IsSeparator { get; set; }
        public UIFormatStyle FormatStyle { get; } = new UIFormatStyle();
        public override string ToString() { return Text; }
    }

    public class UIComboBoxItemCollection : IEnumerable<UIComboBoxItem>
    {
        private readonly ComboBox.ObjectCollection m_Items;
        internal UIComboBoxItemCollection(ComboBox.ObjectCollection items) { m_Items = items; }
        public int Count { get { return m_Items.Count; } }
        public UIComboBoxItem Add(string text, object value)
        {
            UIComboBoxItem item = new UIComboBoxItem { Text = text, Value = value };
            m_Items.Add(item);
            return item;
        }
        public void AddRange(UIComboBoxItem[] items) { m_Items.AddRange(items); }
        public void Clear() { m_Items.Clear(); }
        public IEnumerator<UIComboBoxItem> GetEnumerator() { foreach (object o in m_Items) if (o is UIComboBoxItem) yield return (UIComboBoxItem)o; }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// A ComboBox of UIComboBoxItems (text, value). SelectedValue is the selected item's value; setting it
    /// selects the first item whose value equals it (also across char/string and enum/number). With a
    /// DataSource the ComboBox's own list binding is used.
    /// </summary>
    public class UIComboBox : ComboBox, ISupportInitialize
    {
        public UIComboBox() { Items = new UIComboBoxItemCollection(base.Items); }
        public new UIComboBoxItemCollection Items { get; }
        public ComboStyle ComboStyle
        {
            get { return DropDownStyle == ComboBoxStyle.DropDownList ? ComboStyle.DropDownList : ComboStyle.Combo; }
            set { DropDownStyle = value == ComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }
        public new object SelectedValue
        {
            get
            {
                if (DataSource != null) return base.SelectedValue;
                UIComboBoxItem item = SelectedItem as UIComboBoxItem;
                return item == null ? null : item.Value;
            }
            set
            {
                if (DataSource != null) { base.SelectedValue = value; return; }
                int index = -1;
                for (int i = 0; i < base.Items.Count && index < 0; i++)
                    if (Same(((UIComboBoxItem)base.Items[i]).Value, value)) index = i;
                SelectedIndex = index;
            }
        }
        public event EventHandler SelectedItemChanged;
        /// <summary>The table of a DataSet DataSource to list (set it before DataSource).</summary>
        public string DataMember { get; set; }
        public new object DataSource
        {
            get { return base.DataSource; }
            set
            {
                DataSet ds = value as DataSet;
                base.DataSource = ds != null && !string.IsNullOrEmpty(DataMember) ? ds.Tables[DataMember] : value;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectedItemChanged != null) SelectedItemChanged(this, e);
        }

        private static bool Same(object a, object b)
        {
            if (Equals(a, b)) return true;
            if (a == null || b == null || a is DBNull || b is DBNull) return false;
            if (a is Enum || b is Enum)
            {
                try { return Convert.ToInt64(a) == Convert.ToInt64(b); }
                catch (Exception) { return false; }
            }
            return a.ToString() == b.ToString();
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace Janus.Windows.GridEX.EditControls
{
    using Janus.Windows.GridEX;

    public enum EditButtonStyle { NoButton, Ellipsis, DropDown }

    /// <summary>A TextBox; with a ButtonStyle it shows a button at its right edge that raises ButtonClick.</summary>
    public class EditBox : TextBox
    {
        private EditButtonStyle m_ButtonStyle;
        private Button m_Button;
        private TextAlignment m_Align;

        public event EventHandler ButtonClick;

        public EditButtonStyle ButtonStyle
        {
            get { return m_ButtonStyle; }
            set
            {
                m_ButtonStyle = value;
                if (m_Button == null && value != EditButtonStyle.NoButton)
                {
                    m_Button = new Button { Dock = DockStyle.Right, Width = 18, Cursor = Cursors.Default, TabStop = false };
                    m_Button.Click += delegate { if (ButtonClick != null) ButtonClick(this, EventArgs.Empty); };
                    Controls.Add(m_Button);
                }
                if (m_Button != null)
                {
                    m_Button.Visible = value != EditButtonStyle.NoButton;
                    m_Button.Text = value == EditButtonStyle.DropDown ? "v" : "...";
                }
            }
        }

        public TextAlignment TextAlignment
        {
            get { return m_Align; }
            set { m_Align = value; TextAlign = value == TextAlignment.Far ? HorizontalAlignment.Right : value == TextAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left; }
        }
    }

    /// <summary>A NumericUpDown of whole numbers; values outside Minimum..Maximum are clamped.</summary>
    public class IntegerUpDown : NumericUpDown
    {
        public IntegerUpDown() { base.Maximum = int.MaxValue; }
        public new int Minimum { get { return (int)base.Minimum; } set { base.Minimum = value; } }
        public new int Maximum { get { return (int)base.Maximum; } set { base.Maximum = value; } }
        public new int Value
        {
            get { return (int)base.Value; }
            set { base.Value = Math.Max(base.Minimum, Math.Min(base.Maximum, value)); }
        }
    }

    public class MaskedEditBox : MaskedTextBox { }
}
