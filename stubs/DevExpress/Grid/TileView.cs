// Stand-in for DevExpress XtraGrid's TileView in kanban layout (not served by any registry): one
// card per row, built from the TileTemplate elements bound to columns, laid out in the columns of
// OptionsKanban.Groups by the value of ColumnSet.GroupColumn, in SortInfo order.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Tile
{
    public delegate void TileViewItemClickEventHandler(object sender, TileViewItemClickEventArgs e);
    public delegate void TileViewItemCustomizeEventHandler(object sender, TileViewItemCustomizeEventArgs e);

    public enum TileViewLayoutMode { Default, List, Kanban }

    public class TileViewColumn : GridColumn
    {
    }

    public class KanbanGroup
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        /// <summary>Rows whose group column value equals this (as text) go in this column.</summary>
        public object GroupValue { get; set; }
    }

    public class KanbanGroupCollection : Collection<KanbanGroup>
    {
    }

    public class TileViewOptionsKanban
    {
        public KanbanGroupCollection Groups { get; } = new KanbanGroupCollection();
    }

    public class TileViewColumnSet
    {
        public TileViewColumn GroupColumn { get; set; }
    }

    public class TileViewOptionsTiles
    {
        public Padding GroupTextPadding { get; set; } = new Padding(4);
        public int IndentBetweenItems { get; set; } = 8;
        public Padding ItemPadding { get; set; } = new Padding(8);
        public Size ItemSize { get; set; } = new Size(200, 80);
        /// <summary>
        /// LayoutMode, Orientation and RowCount are only stored in this stub, and Layout always
        /// builds vertical kanban columns from them regardless. DevExpress's TileView arranges its
        /// tiles according to these settings.
        /// </summary>
        public TileViewLayoutMode LayoutMode { get; set; }
        public Orientation Orientation { get; set; }
        public Padding Padding { get; set; } = new Padding(8);
        public int RowCount { get; set; }
    }

    public class TileItemElementAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
    }

    /// <summary>One text on a card: a bound column's display text (or Text), placed by TextAlignment plus TextLocation.</summary>
    public class TileViewItemElement
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public TileViewColumn Column { get; set; }
        public int MaxLineCount { get; set; }
        public TileItemContentAlignment TextAlignment { get; set; }
        public Point TextLocation { get; set; }
        public TileItemElementAppearances Appearance { get; } = new TileItemElementAppearances();

        internal TileViewItemElement Clone()
        {
            var e = new TileViewItemElement
            {
                Name = Name, Text = Text, Column = Column, MaxLineCount = MaxLineCount, TextAlignment = TextAlignment, TextLocation = TextLocation
            };
            AppearanceObject a = e.Appearance.Normal, n = Appearance.Normal;
            a.BackColor = n.BackColor; a.ForeColor = n.ForeColor; a.Font = n.Font; a.FontSizeDelta = n.FontSizeDelta; a.FontStyleDelta = n.FontStyleDelta;
            return e;
        }
    }

    public class TileViewItemElementCollection : Collection<TileViewItemElement>
    {
    }

    /// <summary>One card: its row and its own copies of the template elements.</summary>
    public class TileViewItem
    {
        internal TileViewItem(int rowHandle, List<TileViewItemElement> elements)
        {
            RowHandle = rowHandle;
            Elements = elements;
        }

        public int RowHandle { get; }
        internal List<TileViewItemElement> Elements { get; }

        public TileViewItemElement GetElementByName(string name) => Elements.FirstOrDefault(e => e.Name == name);
    }

    public class TileViewItemClickEventArgs : EventArgs
    {
        public TileViewItemClickEventArgs(TileViewItem item) { Item = item; }
        public TileViewItem Item { get; }
    }

    public class TileViewItemCustomizeEventArgs : EventArgs
    {
        public TileViewItemCustomizeEventArgs(TileViewItem item) { Item = item; }
        public TileViewItem Item { get; }
        public int RowHandle => Item.RowHandle;
    }

    public class TileView : ColumnView
    {
        private static readonly Color BoardColor = Color.FromArgb(238, 238, 238);
        private static readonly Color FocusColor = Color.FromArgb(0, 120, 212);

        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
        public TileViewColumnSet ColumnSet { get; } = new TileViewColumnSet();
        public TileViewOptionsKanban OptionsKanban { get; } = new TileViewOptionsKanban();
        public TileViewOptionsTiles OptionsTiles { get; } = new TileViewOptionsTiles();
        public TileViewItemElementCollection TileTemplate { get; } = new TileViewItemElementCollection();
        public event TileViewItemClickEventHandler ItemClick;
        public event TileViewItemClickEventHandler ItemDoubleClick;
        /// <summary>Raised for each card as it is painted, with fresh element copies to recolour.</summary>
        public event TileViewItemCustomizeEventHandler ItemCustomize;

        private int HeaderHeight => GridControl.Font.Height + 4 + OptionsTiles.GroupTextPadding.Vertical;

        /// <summary>The kanban columns with their caption and cards (row handles in sort order); one column when no groups are set.</summary>
        private List<(string Caption, List<int> Cards)> KanbanColumns()
        {
            if (OptionsKanban.Groups.Count == 0) return new List<(string, List<int>)> { ("", DataHandles.ToList()) };
            GridColumn by = ColumnSet.GroupColumn;
            return OptionsKanban.Groups
                .Select(k => (k.Caption ?? "", DataHandles.Where(h => Convert.ToString(by?.GetValue(GetRow(h))) == Convert.ToString(k.GroupValue)).ToList()))
                .ToList();
        }

        /// <summary>Each kanban column's panel (from its header down) and its cards' rectangles, scrolled up by scrollY.</summary>
        private List<(string Caption, Rectangle Panel, List<(int Handle, Rectangle Card)> Cards)> Layout(Rectangle b, int scrollY)
        {
            var columns = KanbanColumns();
            Padding pad = OptionsTiles.Padding;
            int gap = OptionsTiles.IndentBetweenItems, n = columns.Count, h = OptionsTiles.ItemSize.Height;
            int width = Math.Max(60, (b.Width - pad.Horizontal - gap * (n - 1)) / n);
            var result = new List<(string, Rectangle, List<(int, Rectangle)>)>();
            for (int i = 0; i < n; i++)
            {
                int x = b.X + pad.Left + i * (width + gap), y = b.Y + pad.Top - scrollY;
                var cards = columns[i].Cards.Select((handle, k) => (handle, new Rectangle(x + 6, y + HeaderHeight + k * (h + gap), width - 12, h))).ToList();
                int bottom = Math.Max(b.Bottom - pad.Bottom, cards.Count > 0 ? cards[cards.Count - 1].Item2.Bottom + 6 : 0);
                result.Add(($"{columns[i].Caption} ({cards.Count})", Rectangle.FromLTRB(x, y, x + width, bottom), cards));
            }

            return result;
        }

        internal override (int Total, int Page) ScrollRange(Rectangle bounds)
        {
            int bottom = Layout(bounds, 0).SelectMany(c => c.Cards).Select(c => c.Card.Bottom).DefaultIfEmpty(bounds.Top).Max();
            return (bottom - bounds.Top + OptionsTiles.Padding.Bottom + 6, bounds.Height);
        }

        internal override int WheelStep => 20;

        internal override void Draw(Graphics g, Rectangle bounds)
        {
            Font font = GridControl.Font;
            g.SetClip(bounds);
            using (var board = new SolidBrush(BoardColor))
            using (var bold = new Font(font, FontStyle.Bold))
            {
                foreach (var (caption, panel, cards) in Layout(bounds, GridControl.ScrollValue))
                {
                    g.FillRectangle(board, panel);
                    var header = new Rectangle(panel.Left, panel.Top, panel.Width - OptionsTiles.GroupTextPadding.Left, HeaderHeight);
                    header.X += OptionsTiles.GroupTextPadding.Left;
                    DrawText(g, caption, bold, SystemColors.ControlText, header, StringAlignment.Near);
                    foreach (var (handle, card) in cards.Where(c => c.Card.IntersectsWith(bounds)))
                    {
                        DrawCard(g, handle, card, font, handle == FocusedRowHandle);
                    }
                }
            }

            g.ResetClip();
            if (!DataHandles.Any()) DrawEmpty(g, bounds);
        }

        /// <summary>Paints a card after ItemCustomize; right-aligned elements keep left-aligned ones on their line from overlapping them.</summary>
        private void DrawCard(Graphics g, int handle, Rectangle card, Font font, bool focused)
        {
            object row = GetRow(handle);
            var item = new TileViewItem(handle, TileTemplate.Select(e => e.Clone()).ToList());
            ItemCustomize?.Invoke(this, new TileViewItemCustomizeEventArgs(item));
            g.FillRectangle(Brushes.White, card);
            using (var pen = new Pen(focused ? FocusColor : Color.FromArgb(210, 210, 210), focused ? 2 : 1))
            {
                g.DrawRectangle(pen, card.X, card.Y, card.Width - 1, card.Height - 1);
            }

            Rectangle inner = card;
            Padding p = OptionsTiles.ItemPadding;
            inner = Rectangle.FromLTRB(inner.Left + p.Left, inner.Top + p.Top, inner.Right - p.Right, inner.Bottom - p.Bottom);
            var placed = new List<(TileViewItemElement El, string Text, Font Font, Rectangle Rect, bool Right)>();
            foreach (TileViewItemElement el in item.Elements)
            {
                string text = el.Column != null ? el.Column.GetDisplayText(row) : el.Text ?? "";
                if (text.Length == 0) continue;
                Font f = el.Appearance.Normal.GetFont(font);
                int lines = Math.Max(1, el.MaxLineCount);
                SizeF size = lines > 1 ? g.MeasureString(text, f, inner.Width) : g.MeasureString(text, f);
                int w = Math.Min(inner.Width, (int)Math.Ceiling(size.Width) + 1);
                int h = Math.Min(lines * (f.Height + 2), Math.Max(f.Height, (int)Math.Ceiling(size.Height)));
                string align = el.TextAlignment.ToString();
                int x = align.EndsWith("Right") ? inner.Right - w : align.EndsWith("Center") ? inner.X + (inner.Width - w) / 2 : inner.X;
                int y = align.StartsWith("Bottom") ? inner.Bottom - h : align.StartsWith("Middle") ? inner.Y + (inner.Height - h) / 2 : inner.Y;
                placed.Add((el, text, f, new Rectangle(x + el.TextLocation.X, y + el.TextLocation.Y, w, h), align.EndsWith("Right")));
            }

            foreach (var (el, text, f, rect, right) in placed)
            {
                Rectangle r = rect;
                foreach (var other in placed.Where(o => o.Right && !right && o.Rect.Top < r.Bottom && r.Top < o.Rect.Bottom))
                {
                    r.Width = Math.Min(r.Width, other.Rect.Left - 8 - r.Left);
                }

                Color color = el.Appearance.Normal.ForeColor.IsEmpty ? SystemColors.WindowText : el.Appearance.Normal.ForeColor;
                DrawText(g, text, f, color, r, StringAlignment.Near, Math.Max(1, el.MaxLineCount));
                if (f != font && f != el.Appearance.Normal.Font) f.Dispose();
            }
        }

        private int CardAt(Point pt)
        {
            return Layout(GridControl.ViewRect, GridControl.ScrollValue).SelectMany(c => c.Cards)
                .Where(c => c.Card.Contains(pt)).Select(c => c.Handle).DefaultIfEmpty(int.MinValue).First();
        }

        private TileViewItem ItemOf(int handle) => new TileViewItem(handle, TileTemplate.Select(e => e.Clone()).ToList());

        internal override void OnMouseDown(MouseEventArgs e)
        {
            int handle = CardAt(e.Location);
            if (handle != int.MinValue) FocusedRowHandle = handle;
        }

        internal override void OnMouseClick(MouseEventArgs e)
        {
            int handle = CardAt(e.Location);
            if (handle != int.MinValue) ItemClick?.Invoke(this, new TileViewItemClickEventArgs(ItemOf(handle)));
        }

        internal override void OnMouseDoubleClick(MouseEventArgs e)
        {
            int handle = CardAt(e.Location);
            if (handle != int.MinValue) ItemDoubleClick?.Invoke(this, new TileViewItemClickEventArgs(ItemOf(handle)));
        }

        /// <summary>Up/Down walk the cards column by column; Home/End go to the first/last card.</summary>
        internal override void OnNavigate(Keys key)
        {
            List<int> order = KanbanColumns().SelectMany(c => c.Cards).ToList();
            switch (key)
            {
                case Keys.Up: MoveFocus(order, -1); break;
                case Keys.Down: MoveFocus(order, 1); break;
                case Keys.Home: MoveFocus(order, -order.Count); break;
                case Keys.End: MoveFocus(order, order.Count); break;
            }
        }

        internal override void MakeVisible(int handle)
        {
            if (!IsMain) return;
            Rectangle b = GridControl.ViewRect;
            foreach (var (_, card) in Layout(b, 0).SelectMany(c => c.Cards).Where(c => c.Handle == handle))
            {
                int top = card.Top - b.Top - HeaderHeight, bottom = card.Bottom - b.Bottom + 8;
                if (top < GridControl.ScrollValue) GridControl.ScrollValue = top;
                else if (bottom > GridControl.ScrollValue) GridControl.ScrollValue = bottom;
            }
        }

        /// <summary>Each kanban column's caption, then its cards one under the other.</summary>
        internal override List<(int Height, Action<Graphics, Rectangle> Draw)> PrintBlocks(int width, out (int Height, Action<Graphics, Rectangle> Draw) header)
        {
            header = (0, null);
            Font font = GridControl.Font;
            int h = OptionsTiles.ItemSize.Height, gap = OptionsTiles.IndentBetweenItems;
            var blocks = new List<(int, Action<Graphics, Rectangle>)>();
            foreach (var (caption, cards) in KanbanColumns())
            {
                string text = $"{caption} ({cards.Count})";
                blocks.Add((HeaderHeight + gap, (g, r) =>
                {
                    using (var bold = new Font(font, FontStyle.Bold)) DrawText(g, text, bold, Color.Black, new Rectangle(r.X, r.Y + gap, r.Width, HeaderHeight), StringAlignment.Near);
                }));
                foreach (int handle in cards)
                {
                    blocks.Add((h + gap, (g, r) => DrawCard(g, handle, new Rectangle(r.X, r.Y, Math.Min(r.Width, 400), h), font, false)));
                }
            }

            return blocks;
        }
    }
}
