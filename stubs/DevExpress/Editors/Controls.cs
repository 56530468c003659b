// Stand-in for DevExpress (not served by any registry): the XtraEditors forms, label, button,
// panel, splitter and message box, built on plain WinForms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Recreates the XtraEditors window, message box, label, button, panel and splitter as thin
    /// subclasses of plain WinForms controls. XtraMessageBox opens a modal XtraMessageBoxForm whose
    /// buttons come from the MessageBoxButtons value. LabelControl lays out and paints its own text
    /// word by word, and AdjustSize resizes the label to fit that text. SplitContainerControl
    /// places its two panels in OnLayout from SplitterPosition, and a drag with the left mouse
    /// button updates that position.
    /// </summary>
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum SplitFixedPanel { None, Panel1, Panel2 }
    public enum TileItemContentAlignment { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight, Manual }

    /// <summary>
    /// In this stub this is a plain Form and gets none of the skinning that DevExpress applies to
    /// XtraForm.
    /// </summary>
    public class XtraForm : Form
    {
    }

    public class XtraUserControl : UserControl
    {
    }

    public static class XtraMessageBox
    {
        /// <summary>Shows a modal message box over owner and returns the button pressed.</summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (var box = new XtraMessageBoxForm(text, caption, buttons, icon))
            {
                return box.ShowDialog(owner);
            }
        }
    }

    /// <summary>The message box window: icon, text and one button per answer (Enter and Esc work).</summary>
    public class XtraMessageBoxForm : XtraForm
    {
        public XtraMessageBoxForm(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Message = text ?? "";
            Text = caption ?? "";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Padding = new Padding(12);
            Icon systemIcon = icon == MessageBoxIcon.Error ? SystemIcons.Error : icon == MessageBoxIcon.Warning ? SystemIcons.Warning
                : icon == MessageBoxIcon.Question ? SystemIcons.Question : icon == MessageBoxIcon.Information ? SystemIcons.Information : null;
            Size textSize = TextRenderer.MeasureText(Message, Font, new Size(420, 0), TextFormatFlags.WordBreak);
            var row = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(0, 6, 0, 0) };
            DialogResult[] answers = Answers(buttons);
            foreach (DialogResult answer in answers.Reverse())
            {
                var button = new Button { Text = answer.ToString(), DialogResult = answer, Width = 80 };
                row.Controls.Add(button);
                if (answer == answers[0]) AcceptButton = button;
                if (answer == DialogResult.Cancel || answer == DialogResult.No || answers.Length == 1) CancelButton = button;
            }
            Controls.Add(new Label { Text = Message, Dock = DockStyle.Fill, Padding = new Padding(8, 4, 0, 0) });
            if (systemIcon != null) Controls.Add(new PictureBox { Image = systemIcon.ToBitmap(), Dock = DockStyle.Left, Width = 40 });
            Controls.Add(row);
            ClientSize = new Size(Math.Max(textSize.Width + 80, answers.Length * 86 + 24), Math.Max(textSize.Height, 32) + 70);
            ActiveControl = (Control)AcceptButton;
        }

        /// <summary>The text shown.</summary>
        public string Message { get; }

        /// <summary>Closes the box as if the button for result was pressed.</summary>
        public void Close(DialogResult result)
        {
            DialogResult = result;
            Close();
        }

        private static DialogResult[] Answers(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                default: return new[] { DialogResult.OK };
            }
        }
    }

    /// <summary>
    /// A text label painted with Appearance. With AllowHtmlString, &lt;b&gt;...&lt;/b&gt; is bold and
    /// other tags are dropped. AutoSizeMode Vertical wraps the text and fits the height to it;
    /// Default and Horizontal fit the size to one line (only the height when docked).
    /// </summary>
    public class LabelControl : BaseControl
    {
        /// <summary>
        /// Only the &lt;b&gt;, &lt;/b&gt; and &lt;br&gt; tags have an effect in this stub, and
        /// every other tag is dropped. DevExpress HTML text formatting also handles tags such as
        /// &lt;i&gt;, &lt;u&gt; and &lt;color&gt;.
        /// </summary>
        private static readonly Regex HtmlParts = new Regex(@"<[^<>]*>|\r?\n|[^\S\n]+|[^\s<]+|<");
        private static readonly Regex PlainParts = new Regex(@"\r?\n|[^\S\n]+|\S+");
        private bool allowHtml, adjusting;
        private LabelAutoSizeMode autoSizeMode;

        public LabelControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, false);
            BackColor = Color.Transparent;
            TabStop = false;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool AllowHtmlString { get => allowHtml; set { allowHtml = value; AdjustSize(); Invalidate(); } }
        public LabelAutoSizeMode AutoSizeMode { get => autoSizeMode; set { autoSizeMode = value; AdjustSize(); } }

        private bool Wraps => autoSizeMode == LabelAutoSizeMode.Vertical || Appearance.TextOptions.WordWrap == WordWrap.Wrap;

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); AdjustSize(); Invalidate(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); AdjustSize(); }
        protected override void OnParentChanged(EventArgs e) { base.OnParentChanged(e); AdjustSize(); }
        protected override void OnDockChanged(EventArgs e) { base.OnDockChanged(e); AdjustSize(); }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); if (autoSizeMode == LabelAutoSizeMode.Vertical) AdjustSize(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Render(e.Graphics, true, Wraps);
        }

        private void AdjustSize()
        {
            if (adjusting || autoSizeMode == LabelAutoSizeMode.None || Parent is XtraLayout.LayoutControl) return;
            adjusting = true;
            using (var bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Size text = Render(g, false, Wraps && autoSizeMode == LabelAutoSizeMode.Vertical);
                if (autoSizeMode == LabelAutoSizeMode.Vertical || Dock == DockStyle.Top || Dock == DockStyle.Bottom)
                    Height = text.Height + Padding.Vertical;
                else if (Dock == DockStyle.None)
                    Size = new Size(text.Width + Padding.Horizontal, text.Height + Padding.Vertical);
            }
            adjusting = false;
        }

        /// <summary>Lays the text out word by word (wrapping at the width when wrap), drawing it when draw; returns the size used.</summary>
        private Size Render(Graphics g, bool draw, bool wrap)
        {
            Font regular = Appearance.GetFont(Font);
            using (var bold = new Font(regular, regular.Style | FontStyle.Bold))
            {
                const TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
                Color color = Appearance.ForeColor.IsEmpty ? ForeColor : Appearance.ForeColor;
                int width = ClientSize.Width - Padding.Horizontal, x = 0, y = 0, maxX = 0;
                int lineHeight = Math.Max(regular.Height, TextRenderer.MeasureText(g, "Ag", bold, Size.Empty, flags).Height);
                bool isBold = false;
                foreach (Match m in (allowHtml ? HtmlParts : PlainParts).Matches(Text ?? ""))
                {
                    string part = m.Value;
                    string tag = allowHtml && part.Length > 1 && part[0] == '<' ? part.ToLowerInvariant() : null;
                    if (tag != null || part[0] == '\r' || part[0] == '\n')
                    {
                        if (tag == "<b>") isBold = true;
                        else if (tag == "</b>") isBold = false;
                        else if (tag == null || tag.StartsWith("<br")) { x = 0; y += lineHeight; }
                        continue;
                    }
                    Font font = isBold ? bold : regular;
                    bool space = char.IsWhiteSpace(part[0]);
                    int w = space
                        ? TextRenderer.MeasureText(g, "x" + part + "x", font, Size.Empty, flags).Width - TextRenderer.MeasureText(g, "xx", font, Size.Empty, flags).Width
                        : TextRenderer.MeasureText(g, part, font, Size.Empty, flags).Width;
                    if (wrap && x > 0 && x + w > width)
                    {
                        x = 0;
                        y += lineHeight;
                        if (space) continue;
                    }
                    if (draw && !space) TextRenderer.DrawText(g, part, font, new Point(Padding.Left + x, Padding.Top + y), color, flags);
                    x += w;
                    maxX = Math.Max(maxX, x);
                }
                return new Size(maxX, y + lineHeight + 3); // Mono draws text a little lower than it measures it
            }
        }
    }

    /// <summary>A push button; ImageOptions.SvgImage shows before the text.</summary>
    public class SimpleButton : Button
    {
        private string toolTip;

        public SimpleButton()
        {
            ImageOptions.Changed += (s, e) => Image = ImageOptions.GetImage();
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public ImageOptions ImageOptions { get; } = new ImageOptions();
        /// <summary>
        /// This stub stores the value but never reads it when painting. In DevExpress, PaintStyle
        /// changes how the button is drawn.
        /// </summary>
        public PaintStyles PaintStyle { get; set; }
        public string ToolTip { get => toolTip; set { toolTip = value; BaseControl.SetToolTip(this, value); } }
    }

    /// <summary>A panel; BorderStyles.NoBorder drops its frame.</summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles borderStyle;

        public PanelControl() { base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; }

        public new BorderStyles BorderStyle
        {
            get => borderStyle;
            set { borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>One side of a SplitContainerControl.</summary>
    public class SplitGroupPanel : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// Two panels with a draggable splitter between them: side by side when Horizontal, else one
    /// above the other. SplitterPosition is the size of the fixed panel (Panel1 when none is fixed).
    /// </summary>
    public class SplitContainerControl : Control, ISupportInitialize
    {
        private const int SplitterWidth = 6;
        private bool horizontal = true;
        private int splitterPosition = 100, dragOffset = -1;
        private SplitFixedPanel fixedPanel = SplitFixedPanel.Panel1;

        public SplitContainerControl()
        {
            Controls.Add(Panel1);
            Controls.Add(Panel2);
        }

        public SplitGroupPanel Panel1 { get; } = new SplitGroupPanel();
        public SplitGroupPanel Panel2 { get; } = new SplitGroupPanel();
        public bool Horizontal { get => horizontal; set { horizontal = value; PerformLayout(); } }
        public SplitFixedPanel FixedPanel { get => fixedPanel; set { fixedPanel = value; PerformLayout(); } }
        public int SplitterPosition { get => splitterPosition; set { splitterPosition = Math.Max(0, value); PerformLayout(); } }

        public void BeginInit() { }
        public void EndInit() { }

        private int Length => horizontal ? ClientSize.Width : ClientSize.Height;

        // Where Panel1 ends, measured from the top or left.
        private int Panel1Size => Math.Max(0, Math.Min(Length - SplitterWidth,
            fixedPanel == SplitFixedPanel.Panel2 ? Length - SplitterWidth - splitterPosition : splitterPosition));

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int first = Panel1Size, second = Math.Max(0, Length - first - SplitterWidth);
            Size size = ClientSize;
            Panel1.Bounds = horizontal ? new Rectangle(0, 0, first, size.Height) : new Rectangle(0, 0, size.Width, first);
            Panel2.Bounds = horizontal
                ? new Rectangle(first + SplitterWidth, 0, second, size.Height)
                : new Rectangle(0, first + SplitterWidth, size.Width, second);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left) dragOffset = (horizontal ? e.X : e.Y) - Panel1Size;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = horizontal ? Cursors.VSplit : Cursors.HSplit;
            if (dragOffset < 0) return;
            int first = (horizontal ? e.X : e.Y) - dragOffset;
            SplitterPosition = fixedPanel == SplitFixedPanel.Panel2 ? Length - SplitterWidth - first : first;
        }

        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); dragOffset = -1; }
    }
}
