// Stand-in for DevExpress (not served by any registry): the editors' settings objects
// ("repository items") and the small collections and enums they hold.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Ellipsis, Delete, Undo, Redo, Search, Clear, Combo, DropDown }
    public enum PaintStyles { Default, Light }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    /// <summary>A button drawn in an editor; the stand-in's editors bring their own drop-down buttons.</summary>
    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
    }

    /// <summary>The items of a combo box; raises Changed so the editor showing them can refill.</summary>
    public class ComboBoxItemCollection : Collection<object>
    {
        public event EventHandler Changed;

        public void AddRange(object[] items)
        {
            foreach (object item in items) Items.Add(item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void SetItem(int index, object item) { base.SetItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int maxLength;
        private string nullValuePrompt;
        public int MaxLength { get => maxLength; set { maxLength = value; OnPropertiesChanged(); } }
        /// <summary>Grey text shown while the editor is empty.</summary>
        public string NullValuePrompt { get => nullValuePrompt; set { nullValuePrompt = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles textEditStyle;
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
    }

    /// <summary>Input mask settings; the spin editor's integer mask follows IsFloatValue instead.</summary>
    public class MaskSettings
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// Set only records the key and value, and nothing in this stub reads them back, whereas
        /// DevExpress applies them to the editor's mask.
        /// </summary>
        public void Set(string key, object value) => values[key] = value;
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private bool isFloatValue = true;
        private decimal minValue, maxValue;
        public bool IsFloatValue { get => isFloatValue; set { isFloatValue = value; OnPropertiesChanged(); } }
        /// <summary>MinValue and MaxValue both 0 means no limits.</summary>
        public decimal MinValue { get => minValue; set { minValue = value; OnPropertiesChanged(); } }
        public decimal MaxValue { get => maxValue; set { maxValue = value; OnPropertiesChanged(); } }
        public MaskSettings MaskSettings { get; } = new MaskSettings();
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string caption = "Check";
        public string Caption { get => caption; set { caption = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemToggleSwitch : RepositoryItem
    {
        private string onText = "On", offText = "Off";
        public string OnText { get => onText; set { onText = value; OnPropertiesChanged(); } }
        public string OffText { get => offText; set { offText = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemTokenEdit : RepositoryItem
    {
        private TokenEditMode editMode;
        public TokenEditMode EditMode { get => editMode; set { editMode = value; OnPropertiesChanged(); } }
        public TokenEditValueType EditValueType { get; set; }
        public TokenEditSeparatorCollection Separators { get; } = new TokenEditSeparatorCollection();
        public TokenEditTokenCollection Tokens { get; } = new TokenEditTokenCollection();
    }
}
