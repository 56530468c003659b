// Stand-in for DevExpress (not served by any registry): the token editor, where the user picks
// tokens (a description shown, a value stored) from a list and removes them again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum TokenEditMode { Default, Manual, TokenList }
    public enum TokenEditValueType { List, String }

    public class TokenEditToken
    {
        public TokenEditToken(string description, object value) { Description = description; Value = value; }
        public string Description { get; set; }
        public object Value { get; set; }
    }

    public class TokenEditTokenCollection : List<TokenEditToken>
    {
    }

    public class TokenEditSeparatorCollection : List<string>
    {
    }

    /// <summary>
    /// Shows the chosen tokens as boxes ("×" removes one) and a drop-down button listing the tokens
    /// not chosen yet; in Manual mode a token can also be typed (its description or value, then
    /// Enter or a separator). EditValue is the list of chosen values, or one string joined by the
    /// first separator when EditValueType is String; it accepts a list, a separated string or null.
    /// </summary>
    public class TokenEdit : BaseEdit
    {
        private readonly List<object> values = new List<object>();
        private readonly TextBox typing = new TextBox { BorderStyle = BorderStyle.None, Width = 80 };
        private readonly DropButton dropButton = new DropButton();
        private readonly ContextMenuStrip menu = new ContextMenuStrip();

        public TokenEdit() : base(new RepositoryItemTokenEdit())
        {
            Controls.Add(dropButton);
            dropButton.Click += (s, e) => ShowTokenMenu();
            typing.KeyDown += Typing_KeyDown;
            Inner.Click += (s, e) => ShowTokenMenu();
            Fill();
        }

        public new RepositoryItemTokenEdit Properties => (RepositoryItemTokenEdit)base.Properties;
        private FlowLayoutPanel Panel => (FlowLayoutPanel)Inner;

        public override object EditValue
        {
            get
            {
                if (Properties.EditValueType == TokenEditValueType.String)
                    return string.Join(Properties.Separators.FirstOrDefault() ?? ",", values);
                return new List<object>(values);
            }
            set
            {
                values.Clear();
                if (value is string text)
                    values.AddRange(text.Split(Separators(), StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0));
                else if (value is IEnumerable list)
                    values.AddRange(list.Cast<object>().Where(v => v != null));
                Fill();
                RaiseEditValueChanged();
            }
        }

        protected override Control CreateEditor() => new FlowLayoutPanel
        {
            WrapContents = false, BorderStyle = BorderStyle.FixedSingle, BackColor = SystemColors.Window, Padding = new Padding(1), Cursor = Cursors.Hand
        };

        protected override void ApplyProperties()
        {
            dropButton.Enabled = !Properties.ReadOnly;
            Fill();
        }

        private string[] Separators() => Properties.Separators.Count > 0 ? Properties.Separators.ToArray() : new[] { ",", ";" };

        private TokenEditToken Find(object value) => Properties.Tokens.FirstOrDefault(t => Equals(t.Value, value));

        // One box per chosen value (its token's description), then the typing box in Manual mode.
        private void Fill()
        {
            Panel.SuspendLayout();
            Panel.Controls.Clear();
            foreach (object v in values)
            {
                object chosen = v;
                string text = (Find(v)?.Description ?? Convert.ToString(v)) + (Properties.ReadOnly ? "" : " ×");
                var box = new Label
                {
                    Text = text, BorderStyle = BorderStyle.FixedSingle, BackColor = Color.FromArgb(226, 236, 250), TextAlign = ContentAlignment.MiddleLeft,
                    Margin = new Padding(1, 0, 2, 0), Size = new Size(TextRenderer.MeasureText(text, Font).Width + 6, Math.Max(14, Panel.ClientSize.Height - 2))
                };
                box.Click += (s, e) => Remove(chosen);
                Panel.Controls.Add(box);
            }
            if (Properties.EditMode == TokenEditMode.Manual && !Properties.ReadOnly) Panel.Controls.Add(typing);
            Panel.ResumeLayout();
        }

        private void Remove(object value)
        {
            if (Properties.ReadOnly) return;
            values.Remove(value);
            Fill();
            RaiseEditValueChanged();
        }

        private void Add(TokenEditToken token)
        {
            if (values.Any(v => Equals(v, token.Value))) return;
            values.Add(token.Value);
            Fill();
            RaiseEditValueChanged();
        }

        private void ShowTokenMenu()
        {
            if (Properties.ReadOnly) return;
            menu.Items.Clear();
            foreach (TokenEditToken token in Properties.Tokens.Where(t => !values.Any(v => Equals(v, t.Value))))
            {
                TokenEditToken pick = token;
                menu.Items.Add(token.Description, null, (s, e) => Add(pick));
            }
            if (menu.Items.Count == 0) menu.Items.Add(new ToolStripMenuItem("(nothing more to add)") { Enabled = false });
            menu.Show(this, new Point(0, Height));
        }

        // Closed but never disposed, as DateEdit's drop-down (Mono).
        protected override void OnHandleDestroyed(EventArgs e)
        {
            menu.Close();
            base.OnHandleDestroyed(e);
        }

        // Enter or a separator adds the token whose description or value was typed.
        private void Typing_KeyDown(object sender, KeyEventArgs e)
        {
            bool separator = e.KeyCode == Keys.Oemcomma || e.KeyCode == Keys.OemSemicolon;
            if (e.KeyCode == Keys.Down && e.Alt) ShowTokenMenu();
            if (e.KeyCode != Keys.Enter && !separator) return;
            e.SuppressKeyPress = true;
            string text = typing.Text.Trim();
            TokenEditToken token = Properties.Tokens.FirstOrDefault(t =>
                string.Equals(t.Description, text, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Convert.ToString(t.Value), text, StringComparison.OrdinalIgnoreCase));
            if (token == null) return;
            typing.Text = "";
            Add(token);
            typing.Focus();
        }
    }
}
