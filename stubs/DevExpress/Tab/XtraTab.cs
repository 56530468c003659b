// Stand-in for DevExpress (not served by any registry): the tab control, with pages that can be
// hidden (PageVisible) without being removed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>One tab: a panel whose Text is the header; PageVisible false hides the tab.</summary>
    public class XtraTabPage : Panel
    {
        private bool pageVisible = true;

        public XtraTabPage() { BackColor = SystemColors.Window; }

        public bool PageVisible { get => pageVisible; set { pageVisible = value; (Parent as XtraTabControl)?.Refresh(); } }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Parent?.Invalidate(); }
    }

    /// <summary>
    /// Only AddRange also puts a page into the owner's Controls. Pages given to the inherited Add
    /// or Insert never appear, and Remove leaves them on the control, whereas in the library adding
    /// or removing a tab page updates the control.
    /// </summary>
    public class XtraTabPageCollection : List<XtraTabPage>
    {
        private readonly XtraTabControl owner;
        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }

        public new void AddRange(IEnumerable<XtraTabPage> pages)
        {
            foreach (XtraTabPage page in pages)
            {
                Add(page);
                owner.Controls.Add(page);
            }
            owner.Refresh();
        }
    }

    /// <summary>Tab headers across the top (one per visible page); the selected page fills the rest.</summary>
    public class XtraTabControl : Control, ISupportInitialize
    {
        private const int HeaderHeight = 24;
        private XtraTabPage selected;

        public XtraTabControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            TabPages = new XtraTabPageCollection(this);
        }

        public XtraTabPageCollection TabPages { get; }

        /// <summary>The page shown; when it is hidden, the first visible page.</summary>
        public XtraTabPage SelectedTabPage
        {
            get => selected != null && selected.PageVisible && TabPages.Contains(selected) ? selected : TabPages.FirstOrDefault(p => p.PageVisible);
            // Setting the page raises no event in this stub, unlike the library's control, which
            // raises SelectedPageChanging and SelectedPageChanged.
            set { selected = value; Refresh(); }
        }

        public void BeginInit() { }
        public void EndInit() { Refresh(); }

        public override void Refresh()
        {
            PerformLayout();
            Invalidate();
        }

        private IEnumerable<(XtraTabPage page, Rectangle header)> Headers()
        {
            int x = 2;
            foreach (XtraTabPage page in TabPages.Where(p => p.PageVisible))
            {
                int width = TextRenderer.MeasureText(page.Text ?? "", Font).Width + 20;
                yield return (page, new Rectangle(x, 0, width, HeaderHeight));
                x += width;
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            XtraTabPage shown = SelectedTabPage;
            foreach (XtraTabPage page in TabPages)
            {
                page.Bounds = new Rectangle(1, HeaderHeight + 1, Math.Max(0, Width - 2), Math.Max(0, Height - HeaderHeight - 2));
                page.Visible = page == shown;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            XtraTabPage shown = SelectedTabPage;
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, HeaderHeight, Width - 1, Height - HeaderHeight - 1);
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                foreach (var (page, header) in Headers())
                {
                    e.Graphics.FillRectangle(page == shown ? SystemBrushes.Window : SystemBrushes.Control, header.X, header.Y + 2, header.Width, header.Height - 2);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, header.X, header.Y + 2, header.Width, header.Height - 2);
                    TextRenderer.DrawText(e.Graphics, page.Text, page == shown ? bold : Font, header, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            foreach (var (page, header) in Headers().ToList())
                if (header.Contains(e.Location)) SelectedTabPage = page;
        }
    }
}
