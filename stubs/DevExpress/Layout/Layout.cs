// Stand-in for DevExpress (not served by any registry): the layout control, which places its
// items' controls at the designer coordinates with each item's Text as a label.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    /// <summary>An item, group or tabbed group at Location/Size inside its parent group (designer coordinates).</summary>
    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        private string text = "";
        private LayoutVisibility visibility;

        public Point Location { get; set; }
        public Size Size { get; set; }
        public string Name { get; set; }
        public bool TextVisible { get; set; } = true;
        public string Text { get => text; set { text = value ?? ""; Changed(); } }
        public LayoutVisibility Visibility { get => visibility; set { visibility = value; Changed(); } }

        internal BaseLayoutItem Parent { get; set; }
        internal LayoutControl Owner { get; set; }
        /// <summary>Where the last layout put the item, in the layout control's unscrolled coordinates.</summary>
        internal Rectangle Bounds { get; set; }
        internal bool Shown { get; set; }
        internal bool Hidden => visibility == LayoutVisibility.Never || visibility == LayoutVisibility.OnlyInCustomization;
        internal Rectangle DesignBounds => new Rectangle(Location, Size);

        public void BeginInit() { }
        public void EndInit() { }

        protected void Changed()
        {
            BaseLayoutItem root = this;
            while (root.Parent != null) root = root.Parent;
            root.Owner?.PerformLayout();
            root.Owner?.Invalidate();
        }
    }

    /// <summary>Holds one control; the label (Text) sits left of it, or above with TextLocation Top.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
        /// <summary>
        /// MinSize and SizeConstraintsType are stored but never read by this stub's Arrange and
        /// Place, so items keep their designer sizes. DevExpress holds an item with Custom
        /// constraints to its MinSize.
        /// </summary>
        public Size MinSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        /// <summary>
        /// Only Top changes where this stub puts the label; every other value puts it left of the
        /// control. DevExpress can also place the label right of or below the control.
        /// </summary>
        public Locations TextLocation { get; set; }
        public Size TextSize { get; set; }
    }

    public class LayoutGroupItemCollection : List<BaseLayoutItem>
    {
        private readonly BaseLayoutItem owner;
        internal LayoutGroupItemCollection(BaseLayoutItem owner) { this.owner = owner; }

        public new void AddRange(IEnumerable<BaseLayoutItem> items)
        {
            foreach (BaseLayoutItem item in items)
            {
                item.Parent = owner;
                Add(item);
            }
        }
    }

    public class TabbedGroupPages : LayoutGroupItemCollection
    {
        internal TabbedGroupPages(BaseLayoutItem owner) : base(owner) { }
    }

    /// <summary>A group of items; with GroupBordersVisible it draws a frame with Text as its caption.</summary>
    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup() { Items = new LayoutGroupItemCollection(this); }
        public LayoutGroupItemCollection Items { get; }
        public bool GroupBordersVisible { get; set; } = true;
        /// <summary>
        /// Never read in this stub: a group without borders gets empty insets whatever this is set
        /// to. DevExpress adds indents to such a group when this is true.
        /// </summary>
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
    }

    /// <summary>Groups shown as tabs (their Text as the tab header); only SelectedTabPage's items show.</summary>
    public class TabbedControlGroup : BaseLayoutItem
    {
        private LayoutControlGroup selected;
        public TabbedControlGroup() { TabPages = new TabbedGroupPages(this); }
        public TabbedGroupPages TabPages { get; }
        /// <summary>The page shown: the one selected, or the first shown page when that one is hidden.</summary>
        public LayoutControlGroup SelectedTabPage
        {
            get => selected != null && !selected.Hidden ? selected : TabPages.OfType<LayoutControlGroup>().FirstOrDefault(p => !p.Hidden) ?? selected;
            set { selected = value; Changed(); }
        }
    }

    /// <summary>
    /// Places the controls of Root's items. Items keep their designer positions and sizes, except
    /// that hidden items (Visibility Never) give their room to the items after them, and the last
    /// item in a row or column stretches to the edge of its group, so the layout follows the
    /// control's size. Labels, group frames and tab headers are painted; a click on a tab header
    /// selects that page.
    /// </summary>
    public class LayoutControl : ScrollableControl, ISupportInitialize, IStyleController
    {
        private const int TabHeaderHeight = 24;
        private LayoutControlGroup root;
        private bool arranging;

        public LayoutControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            AutoScroll = true;
        }

        public LayoutControlGroup Root { get => root; set { root = value; root.Owner = this; PerformLayout(); } }

        /// <summary>
        /// This stub only sets Visibility to Never. DevExpress's HideItem also moves the item into
        /// the control's hidden items.
        /// </summary>
        public void HideItem(BaseLayoutItem item) => item.Visibility = LayoutVisibility.Never;

        public void BeginInit() { }
        public void EndInit() { PerformLayout(); }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (root == null || arranging) return;
            arranging = true;
            try
            {
                Rectangle[] placed = Arrange(root.Items, Size.Empty).Where((r, n) => !root.Items[n].Hidden).ToArray();
                Padding inset = Insets(root);
                AutoScrollMinSize = new Size(placed.Select(r => r.Right).DefaultIfEmpty().Max() + inset.Horizontal,
                    placed.Select(r => r.Bottom).DefaultIfEmpty().Max() + inset.Vertical);
                Size area = new Size(Math.Max(ClientSize.Width, AutoScrollMinSize.Width), Math.Max(ClientSize.Height, AutoScrollMinSize.Height));
                Place(root, new Rectangle(Point.Empty, area), true);
            }
            finally
            {
                arranging = false;
            }
            Invalidate();
        }

        private static Padding Insets(BaseLayoutItem item)
        {
            if (item is TabbedControlGroup) return new Padding(4, TabHeaderHeight + 4, 4, 4);
            if (!(item is LayoutControlGroup group) || item.Parent is TabbedControlGroup) return Padding.Empty;
            if (item.Parent == null) return new Padding(10);
            return group.GroupBordersVisible ? new Padding(10, 22, 10, 4) : Padding.Empty;
        }

        /// <summary>
        /// Rectangles for items inside a content area of the given size (Size.Empty: no stretching):
        /// each shown item moves up and left by the hidden items before it, and the last one in its
        /// row or column reaches the area's edge.
        /// </summary>
        private static Rectangle[] Arrange(IList<BaseLayoutItem> items, Size area)
        {
            var shown = items.Where(i => !i.Hidden).ToList();
            var hidden = items.Where(i => i.Hidden).Select(i => i.DesignBounds).ToList();
            var result = new Rectangle[items.Count];
            for (int n = 0; n < items.Count; n++)
            {
                Rectangle r = items[n].DesignBounds;
                int dy = Covered(hidden.Where(h => h.Bottom <= r.Top && h.Left < r.Right && r.Left < h.Right).Select(h => (h.Top, h.Bottom)));
                int dx = Covered(hidden.Where(h => h.Right <= r.Left && h.Top < r.Bottom && r.Top < h.Bottom).Select(h => (h.Left, h.Right)));
                var moved = new Rectangle(r.X - dx, r.Y - dy, r.Width, r.Height);
                if (!shown.Any(v => v.Location.X >= r.Right && v.Location.Y < r.Bottom && r.Top < v.DesignBounds.Bottom))
                    moved.Width = Math.Max(moved.Width, area.Width - moved.X);
                if (!shown.Any(v => v.Location.Y >= r.Bottom && v.Location.X < r.Right && r.Left < v.DesignBounds.Right))
                    moved.Height = Math.Max(moved.Height, area.Height - moved.Y);
                result[n] = moved;
            }
            return result;
        }

        // Total length of the union of the given intervals.
        private static int Covered(IEnumerable<(int start, int end)> spans)
        {
            int total = 0, reached = int.MinValue;
            foreach (var (start, end) in spans.OrderBy(s => s.start))
            {
                int from = Math.Max(start, reached);
                if (end > from) total += end - from;
                reached = Math.Max(reached, end);
            }
            return total;
        }

        private void Place(BaseLayoutItem item, Rectangle bounds, bool visible)
        {
            item.Bounds = bounds;
            item.Shown = visible && !item.Hidden;
            Rectangle content = Deflate(bounds, Insets(item));
            switch (item)
            {
                case LayoutControlGroup group:
                    Rectangle[] placed = Arrange(group.Items, content.Size);
                    for (int n = 0; n < group.Items.Count; n++)
                        Place(group.Items[n], new Rectangle(placed[n].X + content.X, placed[n].Y + content.Y, placed[n].Width, placed[n].Height), item.Shown);
                    break;
                case TabbedControlGroup tabs:
                    foreach (BaseLayoutItem page in tabs.TabPages) Place(page, content, item.Shown && page == tabs.SelectedTabPage);
                    break;
                case LayoutControlItem one when one.Control != null:
                    one.Control.Visible = item.Shown;
                    if (!item.Shown) break;
                    Rectangle box = ControlBounds(one);
                    box.Offset(AutoScrollPosition);
                    bool singleLine = one.Control is BaseEdit && !(one.Control is MemoEdit);
                    if (singleLine && box.Height > 20) box.Height = 20;
                    one.Control.Bounds = box;
                    break;
            }
        }

        private static Rectangle Deflate(Rectangle r, Padding p)
            => new Rectangle(r.X + p.Left, r.Y + p.Top, Math.Max(0, r.Width - p.Horizontal), Math.Max(0, r.Height - p.Vertical));

        private bool HasLabel(LayoutControlItem item) => item.TextVisible && item.Text.Length > 0;

        // Left labels of one group share the widest of their TextSize and text widths, so controls line up.
        private Size LabelSize(LayoutControlItem item)
        {
            Size measured = TextRenderer.MeasureText(item.Text, Font);
            if (item.TextLocation == Locations.Top) return new Size(measured.Width, Math.Max(item.TextSize.Height, measured.Height));
            IEnumerable<LayoutControlItem> row = (item.Parent as LayoutControlGroup)?.Items.OfType<LayoutControlItem>() ?? new[] { item };
            int width = row.Where(i => HasLabel(i) && i.TextLocation != Locations.Top)
                .Max(i => Math.Max(i.TextSize.Width, TextRenderer.MeasureText(i.Text, Font).Width));
            return new Size(width, Math.Max(item.TextSize.Height, measured.Height));
        }

        // The item's area less a 2-pixel margin and its label.
        private Rectangle ControlBounds(LayoutControlItem item)
        {
            Rectangle r = Deflate(item.Bounds, new Padding(2));
            if (!HasLabel(item)) return r;
            Size label = LabelSize(item);
            return item.TextLocation == Locations.Top
                ? Deflate(r, new Padding(0, label.Height + 4, 0, 0))
                : Deflate(r, new Padding(label.Width + 8, 0, 0, 0));
        }

        private IEnumerable<BaseLayoutItem> AllItems(BaseLayoutItem item)
        {
            yield return item;
            IEnumerable<BaseLayoutItem> children = item is LayoutControlGroup g ? g.Items : item is TabbedControlGroup t ? t.TabPages : Enumerable.Empty<BaseLayoutItem>();
            foreach (BaseLayoutItem child in children.SelectMany(AllItems)) yield return child;
        }

        // The header rectangles of a tabbed group's shown pages.
        private IEnumerable<(LayoutControlGroup page, Rectangle header)> TabHeaders(TabbedControlGroup tabs)
        {
            int x = tabs.Bounds.X + 2;
            foreach (LayoutControlGroup page in tabs.TabPages.OfType<LayoutControlGroup>().Where(p => !p.Hidden))
            {
                int width = TextRenderer.MeasureText(page.Text, Font).Width + 20;
                yield return (page, new Rectangle(x, tabs.Bounds.Y, width, TabHeaderHeight));
                x += width;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (root == null) return;
            Graphics g = e.Graphics;
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                foreach (BaseLayoutItem item in AllItems(root).Where(i => i.Shown))
                {
                    Rectangle b = item.Bounds;
                    if (item is LayoutControlItem one && HasLabel(one))
                    {
                        Rectangle control = ControlBounds(one);
                        Size label = LabelSize(one);
                        Rectangle at = one.TextLocation == Locations.Top
                            ? new Rectangle(control.X, control.Y - label.Height - 4, control.Width, label.Height)
                            : new Rectangle(b.X + 2, control.Y + Math.Max(0, (Math.Min(control.Height, 20) - label.Height) / 2), label.Width, label.Height);
                        TextRenderer.DrawText(g, one.Text, Font, at, ForeColor, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                    }
                    else if (item is LayoutControlGroup group && Insets(group).Top > 0 && group.Parent != null)
                    {
                        g.DrawRectangle(SystemPens.ControlDark, b.X + 2, b.Y + 8, b.Width - 5, b.Height - 11);
                        Size caption = TextRenderer.MeasureText(group.Text, bold);
                        g.FillRectangle(SystemBrushes.Control, b.X + 8, b.Y, caption.Width + 4, caption.Height);
                        TextRenderer.DrawText(g, group.Text, bold, new Point(b.X + 10, b.Y), ForeColor);
                    }
                    else if (item is TabbedControlGroup tabs)
                    {
                        g.DrawRectangle(SystemPens.ControlDark, b.X + 2, b.Y + TabHeaderHeight, b.Width - 5, b.Height - TabHeaderHeight - 3);
                        foreach (var (page, header) in TabHeaders(tabs))
                        {
                            bool selected = page == tabs.SelectedTabPage;
                            g.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.Control, header.X, header.Y + 2, header.Width, header.Height - 2);
                            g.DrawRectangle(SystemPens.ControlDark, header.X, header.Y + 2, header.Width, header.Height - 2);
                            TextRenderer.DrawText(g, page.Text, selected ? bold : Font, header, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                        }
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (root == null) return;
            var at = new Point(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);
            foreach (TabbedControlGroup tabs in AllItems(root).OfType<TabbedControlGroup>().Where(t => t.Shown).ToList())
                foreach (var (page, header) in TabHeaders(tabs))
                    if (header.Contains(at)) tabs.SelectedTabPage = page;
        }
    }
}
