// Stand-in for DevExpress (not served by any registry): the XtraEditors data editors, each a
// DevExpress-shaped wrapper around a plain WinForms control that does the editing.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>Supplies shared appearance to editors (cosmetic in the stand-in).</summary>
    public interface IStyleController { }

    /// <summary>Base of the DevExpress controls: a style controller and a tooltip. (A ScrollableControl
    /// because Mono sizes a docked multi-line TextBox wrongly inside a plain Control.)</summary>
    public class BaseControl : ScrollableControl
    {
        private static readonly System.Windows.Forms.ToolTip Tips = new System.Windows.Forms.ToolTip();
        private string toolTip;

        public IStyleController StyleController { get; set; }
        public string ToolTip { get => toolTip; set { toolTip = value; SetToolTip(this, value); } }

        /// <summary>Shows text as the tooltip of c and of the controls inside it.</summary>
        internal static void SetToolTip(Control c, string text)
        {
            Tips.SetToolTip(c, text);
            foreach (Control child in c.Controls) SetToolTip(child, text);
        }
    }

    /// <summary>
    /// An editor: EditValue, EditValueChanged and Properties (ReadOnly etc.), hosting the WinForms
    /// control that does the editing. Keys typed in that control are raised on the editor too.
    /// </summary>
    public abstract class BaseEdit : BaseControl
    {
        private readonly RepositoryItem properties;

        protected BaseEdit(RepositoryItem properties)
        {
            this.properties = properties;
            SetStyle(ControlStyles.Selectable, false);
            Inner = CreateEditor();
            Inner.Dock = DockStyle.Fill;
            Inner.KeyDown += (s, e) => OnKeyDown(e);
            Inner.KeyUp += (s, e) => OnKeyUp(e);
            Inner.KeyPress += (s, e) => OnKeyPress(e);
            Controls.Add(Inner);
            Size = new Size(100, 20);
            properties.PropertiesChanged += (s, e) => ApplyProperties();
        }

        /// <summary>The WinForms control doing the editing.</summary>
        protected Control Inner { get; }
        protected abstract Control CreateEditor();

        public RepositoryItem Properties => properties;
        public IDXMenuManager MenuManager { get; set; }
        public abstract object EditValue { get; set; }
        public event EventHandler EditValueChanged;

        public new bool Focus() => Inner.Focus();
        public new void Select() => Inner.Select();

        protected void RaiseEditValueChanged() => EditValueChanged?.Invoke(this, EventArgs.Empty);
        /// <summary>Applies Properties to the inner control; called whenever a property changes.</summary>
        protected abstract void ApplyProperties();

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Inner.Focus(); }
        protected override void OnTabStopChanged(EventArgs e) { base.OnTabStopChanged(e); Inner.TabStop = TabStop; }
    }

    /// <summary>A one-line text box; EditValue is its text. NullValuePrompt shows while empty.</summary>
    public class TextEdit : BaseEdit
    {
        private readonly Label prompt = new Label { AutoSize = true, ForeColor = SystemColors.GrayText, BackColor = SystemColors.Window, Visible = false };

        public TextEdit() : this(new RepositoryItemTextEdit()) { }

        protected TextEdit(RepositoryItem properties) : base(properties)
        {
            Inner.TextChanged += (s, e) => { UpdatePrompt(); OnTextChanged(e); if (RaisesOnTextChange) RaiseEditValueChanged(); };
            Inner.GotFocus += (s, e) => UpdatePrompt();
            Inner.LostFocus += (s, e) => UpdatePrompt();
            prompt.Location = new Point(3, 3);
            prompt.Click += (s, e) => Inner.Focus();
            Controls.Add(prompt);
            prompt.BringToFront();
            ApplyProperties();
        }

        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;
        /// <summary>Whether a change of the inner text is a change of EditValue.</summary>
        protected virtual bool RaisesOnTextChange => true;
        protected TextBox Box => Inner as TextBox;

        public override string Text { get => Inner?.Text ?? ""; set { if (Inner != null) Inner.Text = value ?? ""; } }
        public override object EditValue { get => Text; set => Text = Convert.ToString(value); }

        protected override Control CreateEditor() => new TextBox { BorderStyle = BorderStyle.FixedSingle, BackColor = SystemColors.Window };

        protected override void ApplyProperties()
        {
            if (Box != null)
            {
                Box.ReadOnly = Properties.ReadOnly;
                Box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            }
            prompt.Text = Properties.NullValuePrompt ?? "";
            UpdatePrompt();
        }

        private void UpdatePrompt() => prompt.Visible = prompt.Text.Length > 0 && Inner.Text.Length == 0 && !Inner.Focused;
    }

    /// <summary>A multi-line text box.</summary>
    public class MemoEdit : TextEdit
    {
        public MemoEdit() : base(new RepositoryItemMemoEdit()) { Size = new Size(100, 96); }

        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        protected override Control CreateEditor() => new TextBox
        {
            BorderStyle = BorderStyle.FixedSingle, BackColor = SystemColors.Window, Multiline = true, AcceptsReturn = true, WordWrap = true, ScrollBars = ScrollBars.Vertical
        };
    }

    /// <summary>A drop-down list of Properties.Items; SelectedIndexChanged is raised on every change, from code too.</summary>
    public class ComboBoxEdit : TextEdit
    {
        // Shown instead of the combo box while ReadOnly: a disabled combo's text is hard to read.
        private readonly TextBox readOnlyBox = new TextBox { ReadOnly = true, Dock = DockStyle.Fill, BorderStyle = BorderStyle.FixedSingle, BackColor = SystemColors.Window };
        private object pending;

        public ComboBoxEdit() : base(new RepositoryItemComboBox())
        {
            Controls.Add(readOnlyBox);
            Combo.TextChanged += (s, e) => readOnlyBox.Text = Combo.Text;
            Properties.Items.Changed += (s, e) => FillItems();
            Combo.SelectedIndexChanged += (s, e) =>
            {
                readOnlyBox.Text = Combo.Text;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                RaiseEditValueChanged();
            };
        }

        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;
        public event EventHandler SelectedIndexChanged;
        private ComboBox Combo => (ComboBox)Inner;
        protected override bool RaisesOnTextChange => Combo.SelectedIndex < 0 && Combo.DropDownStyle != ComboBoxStyle.DropDownList;

        public int SelectedIndex { get => Combo.SelectedIndex; set { pending = null; Combo.SelectedIndex = value; } }

        /// <summary>
        /// The selected item, or the typed text when the text editor is enabled; null when empty. A
        /// value not (yet) in Items is kept and selected once Items holds it.
        /// </summary>
        public override object EditValue
        {
            get => Combo.SelectedIndex >= 0 ? Combo.SelectedItem : pending ?? (Combo.Text.Length > 0 ? Combo.Text : null);
            set
            {
                int index = value == null ? -1 : Properties.Items.IndexOf(value);
                pending = index < 0 ? value : null;
                Combo.SelectedIndex = index;
                if (index < 0 && Combo.DropDownStyle != ComboBoxStyle.DropDownList) Combo.Text = Convert.ToString(value);
            }
        }

        protected override Control CreateEditor() => new ComboBox { DropDownStyle = ComboBoxStyle.DropDown };

        protected override void ApplyProperties()
        {
            Combo.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            Combo.Visible = !Properties.ReadOnly;
            readOnlyBox.Visible = Properties.ReadOnly;
            readOnlyBox.Text = Combo.Text;
            base.ApplyProperties();
        }

        private void FillItems()
        {
            object selected = EditValue;
            Combo.BeginUpdate();
            Combo.Items.Clear();
            foreach (object item in Properties.Items) Combo.Items.Add(item);
            Combo.EndUpdate();
            if (selected != null) EditValue = selected;
        }
    }

    /// <summary>A date box with a drop-down calendar; EditValue is null when empty, else a DateTime.</summary>
    public class DateEdit : TextEdit
    {
        private readonly DropButton dropButton = new DropButton();
        // Mono's calendar leaves out the days when its font is small.
        private readonly MonthCalendar calendar = new MonthCalendar { MaxSelectionCount = 1, Location = Point.Empty, Font = new Font(SystemFonts.DefaultFont.FontFamily, 11f) };
        // A borderless owned form rather than a ToolStripDropDown: under Mono a control hosted in a
        // drop-down leaves typing broken in the form afterwards.
        private readonly Form drop = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual };
        private DateTime? date;

        public DateEdit() : base(new RepositoryItemDateEdit())
        {
            Controls.Add(dropButton);
            dropButton.Click += (s, e) => ShowCalendar();
            drop.Controls.Add(calendar);
            drop.Deactivate += (s, e) => drop.Hide();
            calendar.DateSelected += (s, e) => { EditValue = e.Start.Date; BeginInvoke((Action)CloseCalendar); };
            Inner.Leave += (s, e) => ParseText();
            Inner.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) ParseText();
                else if (e.KeyCode == Keys.Down && e.Alt) ShowCalendar();
            };
        }

        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
        protected override bool RaisesOnTextChange => false;

        /// <summary>The date, or DateTime.MinValue when empty.</summary>
        public DateTime DateTime { get => date ?? DateTime.MinValue; set => EditValue = value; }

        public override object EditValue
        {
            get => date;
            set
            {
                DateTime? v = value is DateTime d ? d : value is string s && DateTime.TryParse(s, out d) ? d : (DateTime?)null;
                if (v == date) { ShowValue(); return; }
                date = v;
                ShowValue();
                RaiseEditValueChanged();
            }
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            dropButton.Enabled = !Properties.ReadOnly;
        }

        private void ShowValue() => Inner.Text = date?.ToString("d", CultureInfo.CurrentCulture) ?? "";

        // Typed text: empty clears the date, a valid date sets it, anything else is undone.
        private void ParseText()
        {
            string text = Inner.Text.Trim();
            if (text.Length == 0) EditValue = null;
            else if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime d)) EditValue = d;
            else ShowValue();
        }

        private void ShowCalendar()
        {
            if (Properties.ReadOnly) return;
            if (date.HasValue) calendar.SetDate(date.Value);
            drop.ClientSize = calendar.Size;
            drop.Location = PointToScreen(new Point(0, Height));
            drop.Show(FindForm());
        }

        private void CloseCalendar()
        {
            drop.Hide();
            FindForm()?.Activate();
            Inner.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) drop.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A number box with up/down buttons; Value is decimal.</summary>
    public class SpinEdit : TextEdit
    {
        public SpinEdit() : base(new RepositoryItemSpinEdit())
        {
            Spin.ValueChanged += (s, e) => RaiseEditValueChanged();
            // Typed text counts when the editor is left (Mono's NumericUpDown may drop it).
            Spin.Leave += (s, e) => { if (decimal.TryParse(Spin.Text, out decimal typed)) Value = typed; };
        }

        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;
        private NumericUpDown Spin => (NumericUpDown)Inner;
        protected override bool RaisesOnTextChange => false;

        public decimal Value { get => Spin.Value; set => Spin.Value = Math.Min(Spin.Maximum, Math.Max(Spin.Minimum, value)); }
        public override object EditValue { get => Value; set => Value = value == null || value == DBNull.Value ? 0m : Convert.ToDecimal(value); }

        protected override Control CreateEditor() => new NumericUpDown { Minimum = -1000000000m, Maximum = 1000000000m, BorderStyle = BorderStyle.FixedSingle };

        protected override void ApplyProperties()
        {
            bool limited = Properties.MaxValue > Properties.MinValue;
            Spin.Minimum = limited ? Properties.MinValue : -1000000000m;
            Spin.Maximum = limited ? Properties.MaxValue : 1000000000m;
            Spin.DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
            Spin.Enabled = !Properties.ReadOnly;
        }
    }

    /// <summary>An on/off switch showing OnText or OffText; EditValue is IsOn.</summary>
    public class ToggleSwitch : BaseEdit
    {
        public ToggleSwitch() : base(new RepositoryItemToggleSwitch())
        {
            Check.CheckedChanged += (s, e) =>
            {
                ApplyProperties();
                Toggled?.Invoke(this, EventArgs.Empty);
                RaiseEditValueChanged();
            };
            ApplyProperties();
        }

        public new RepositoryItemToggleSwitch Properties => (RepositoryItemToggleSwitch)base.Properties;
        public event EventHandler Toggled;
        private CheckBox Check => (CheckBox)Inner;

        public bool IsOn { get => Check.Checked; set => Check.Checked = value; }
        public override object EditValue { get => IsOn; set => IsOn = value is bool b && b; }

        protected override Control CreateEditor() => new CheckBox();

        protected override void ApplyProperties()
        {
            Check.Text = IsOn ? Properties.OnText : Properties.OffText;
            Check.AutoCheck = !Properties.ReadOnly;
        }
    }

    /// <summary>A check box labelled with Properties.Caption; EditValue is Checked.</summary>
    public class CheckEdit : BaseEdit
    {
        public CheckEdit() : base(new RepositoryItemCheckEdit())
        {
            Check.CheckedChanged += (s, e) =>
            {
                CheckedChanged?.Invoke(this, EventArgs.Empty);
                RaiseEditValueChanged();
            };
            ApplyProperties();
        }

        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;
        public event EventHandler CheckedChanged;
        private CheckBox Check => (CheckBox)Inner;

        public bool Checked { get => Check.Checked; set => Check.Checked = value; }
        public override object EditValue { get => Checked; set => Checked = value is bool b && b; }

        protected override Control CreateEditor() => new CheckBox();

        protected override void ApplyProperties()
        {
            Check.Text = Properties.Caption;
            Check.AutoCheck = !Properties.ReadOnly;
        }
    }

    /// <summary>The arrow button that opens an editor's drop-down.</summary>
    internal sealed class DropButton : Button
    {
        public DropButton()
        {
            Dock = DockStyle.Right;
            Width = 18;
            TabStop = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawComboButton(e.Graphics, ClientRectangle, Enabled ? ButtonState.Normal : ButtonState.Inactive);
        }
    }
}
