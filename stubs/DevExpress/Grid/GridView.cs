// Stand-in for DevExpress XtraGrid's GridView (not served by any registry): rows and columns
// painted by the GridControl, grouped by the first sort column when GroupCount is 1, with per-cell
// styling (RowCellStyle), hit testing, focus and keyboard navigation.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            Appearance = appearance;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public class GridOptionsBehavior : ColumnViewOptionsBehavior
    {
        public bool AutoExpandAllGroups { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public class GridOptionsView
    {
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public DefaultBoolean ShowHorizontalLines { get; set; } = DefaultBoolean.Default;
        public bool ShowIndicator { get; set; } = true;
        public DefaultBoolean ShowVerticalLines { get; set; } = DefaultBoolean.Default;
        public bool ShowViewCaption { get; set; }
    }

    public class GridView : ColumnView
    {
        private const int GroupIndent = 16;
        private static readonly Color FocusColor = Color.FromArgb(204, 228, 247);
        private static readonly Color GroupColor = Color.FromArgb(242, 242, 242);
        private static readonly Color LineColor = Color.FromArgb(225, 225, 225);
        private int groupCount;

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        /// <summary>Group row text: {0} the column caption, {1} the group value.</summary>
        public string GroupFormat { get; set; } = "{0}: {1}";
        public event RowCellStyleEventHandler RowCellStyle;

        public int GroupCount
        {
            get { return groupCount; }
            set { groupCount = value; RefreshData(); }
        }

        /// <summary>Rows shown, group rows included.</summary>
        public int RowCount => VisibleCount;

        public int GetVisibleRowHandle(int rowVisibleIndex) => VisibleHandle(rowVisibleIndex);

        internal override GridColumn GroupColumn =>
            groupCount > 0 ? Columns.FirstOrDefault(c => c.GroupIndex == 0) ?? SortInfo.FirstOrDefault()?.Column : null;

        private int RowHeight => (GridControl?.Font ?? Control.DefaultFont).Height + 8;

        /// <summary>Splits bounds into caption, column headers and rows.</summary>
        private (Rectangle Caption, Rectangle Header, Rectangle Rows) Layout(Rectangle b)
        {
            int h = RowHeight;
            var caption = new Rectangle(b.X, b.Y, b.Width, OptionsView.ShowViewCaption ? h + 4 : 0);
            var header = new Rectangle(b.X, caption.Bottom, b.Width, OptionsView.ShowColumnHeaders ? h : 0);
            return (caption, header, Rectangle.FromLTRB(b.Left, header.Bottom, b.Right, Math.Max(header.Bottom, b.Bottom)));
        }

        /// <summary>Shown columns with their x and width, stretched to fill width like ColumnAutoWidth.</summary>
        private List<(GridColumn Column, int X, int Width)> ColumnLayout(int left, int width)
        {
            List<GridColumn> cols = ShownColumns();
            if (GroupColumn != null)
            {
                left += GroupIndent;
                width -= GroupIndent;
            }

            bool Fixed(GridColumn c) => c.OptionsColumn.FixedWidth || (c.MaxWidth > 0 && c.MaxWidth == c.MinWidth);
            int fixedWidth = cols.Where(Fixed).Sum(c => c.Width);
            int flexWidth = cols.Where(c => !Fixed(c)).Sum(c => c.Width);
            double scale = flexWidth > 0 ? Math.Max(0, width - fixedWidth) / (double)flexWidth : 1;
            var result = new List<(GridColumn, int, int)>();
            foreach (GridColumn c in cols)
            {
                int w = Fixed(c) ? c.Width : Math.Max(20, (int)(c.Width * scale));
                result.Add((c, left, w));
                left += w;
            }

            return result;
        }

        internal override (int Total, int Page) ScrollRange(Rectangle bounds) => (VisibleCount, Layout(bounds).Rows.Height / RowHeight);
        internal override int WheelStep => 1;

        internal override void Draw(Graphics g, Rectangle bounds)
        {
            var (caption, header, rowsRect) = Layout(bounds);
            Font font = GridControl.Font;
            var cols = ColumnLayout(bounds.X, bounds.Width);
            if (caption.Height > 0)
            {
                g.FillRectangle(SystemBrushes.Control, caption);
                using (var bold = new Font(font, FontStyle.Bold))
                {
                    DrawText(g, ViewCaption ?? "", bold, SystemColors.ControlText, Rectangle.Inflate(caption, -4, 0), StringAlignment.Near);
                }
            }

            if (header.Height > 0) DrawHeader(g, header, cols);
            if (VisibleCount == 0)
            {
                DrawEmpty(g, rowsRect);
                return;
            }

            int h = RowHeight;
            g.SetClip(rowsRect);
            for (int i = GridControl.ScrollValue, y = rowsRect.Top; i < VisibleCount && y < rowsRect.Bottom; i++, y += h)
            {
                DrawRow(g, VisibleHandle(i), new Rectangle(rowsRect.X, y, rowsRect.Width, h), cols, font, true);
            }

            g.ResetClip();
        }

        private void DrawHeader(Graphics g, Rectangle r, List<(GridColumn Column, int X, int Width)> cols)
        {
            g.FillRectangle(SystemBrushes.Control, r);
            foreach (var (c, x, w) in cols)
            {
                var cell = new Rectangle(x, r.Y, w, r.Height);
                if (c.OptionsColumn.ShowCaption) DrawText(g, c.Caption, GridControl.Font, SystemColors.ControlText, Rectangle.Inflate(cell, -4, 0), StringAlignment.Near);
                g.DrawLine(SystemPens.ControlDark, cell.Right - 1, cell.Top + 3, cell.Right - 1, cell.Bottom - 3);
            }

            g.DrawLine(SystemPens.ControlDark, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
        }

        /// <summary>Paints one group or data row; data cells take the column's AppearanceCell, then RowCellStyle.</summary>
        private void DrawRow(Graphics g, int handle, Rectangle r, List<(GridColumn Column, int X, int Width)> cols, Font font, bool showFocus)
        {
            bool focused = showFocus && handle == FocusedRowHandle;
            using (var back = new SolidBrush(focused ? FocusColor : handle < 0 ? GroupColor : Color.White))
            using (var pen = new Pen(LineColor))
            {
                g.FillRectangle(back, r);
                g.DrawLine(pen, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
            }

            if (handle < 0)
            {
                using (var bold = new Font(font, FontStyle.Bold))
                {
                    DrawText(g, GroupText(handle), bold, SystemColors.ControlText, Rectangle.FromLTRB(r.Left + 4, r.Top, r.Right - 4, r.Bottom), StringAlignment.Near);
                }

                return;
            }

            object row = GetRow(handle);
            foreach (var (c, x, w) in cols)
            {
                var cell = new Rectangle(x, r.Y, w, r.Height - 1);
                AppearanceObject app = Copy(c.AppearanceCell);
                RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(handle, c, app));
                if (!app.BackColor.IsEmpty && !focused)
                {
                    using (var back = new SolidBrush(app.BackColor)) g.FillRectangle(back, cell);
                }

                var text = Rectangle.Inflate(cell, -4, 0);
                // The image goes before the text when both fit; a narrow cell keeps only the text.
                Image image = c.GetImage(row);
                if (image != null && text.Width >= image.Width + 24)
                {
                    g.DrawImage(image, text.X, cell.Y + (cell.Height - image.Height) / 2, image.Width, image.Height);
                    text = Rectangle.FromLTRB(text.X + image.Width + 2, text.Y, text.Right, text.Bottom);
                }

                Font cellFont = app.GetFont(font);
                DrawText(g, c.GetDisplayText(row), cellFont, app.ForeColor.IsEmpty ? SystemColors.WindowText : app.ForeColor, text, StringAlignment.Near);
                if (cellFont != font && cellFont != app.Font) cellFont.Dispose();
            }
        }

        /// <summary>GroupFormat with {0} = caption and {1} = the value as GroupFormat (else DisplayFormat) shows it.</summary>
        private string GroupText(int handle)
        {
            GridColumn c = GroupColumn;
            var group = GroupOf(handle);
            string value = !string.IsNullOrEmpty(c.GroupFormat.FormatString)
                ? c.GroupFormat.Format(group.Value)
                : c.ColumnEdit?.GetDisplayText(group.Value) ?? c.DisplayFormat.Format(group.Value);
            return string.Format(GroupFormat ?? "{0}: {1}", c.Caption, value, "");
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            var hit = new GridHitInfo();
            Rectangle rowsRect = Layout(GridControl.ViewRect).Rows;
            if (!rowsRect.Contains(pt)) return hit;
            int index = GridControl.ScrollValue + (pt.Y - rowsRect.Top) / RowHeight;
            if (index < VisibleCount)
            {
                hit.InRow = true;
                hit.RowHandle = VisibleHandle(index);
            }

            return hit;
        }

        public void MakeRowVisible(int rowHandle) => MakeVisible(rowHandle);

        internal override void MakeVisible(int handle)
        {
            int index = VisibleIndexOf(handle);
            if (index < 0 || !IsMain) return;
            int page = Math.Max(1, ScrollRange(GridControl.ViewRect).Page);
            if (index < GridControl.ScrollValue) GridControl.ScrollValue = index;
            else if (index >= GridControl.ScrollValue + page) GridControl.ScrollValue = index - page + 1;
        }

        internal override void OnMouseDown(MouseEventArgs e)
        {
            GridHitInfo hit = CalcHitInfo(e.Location);
            if (hit.InRow) FocusedRowHandle = hit.RowHandle;
        }

        internal override void OnNavigate(Keys key)
        {
            List<int> order = Enumerable.Range(0, VisibleCount).Select(VisibleHandle).ToList();
            int page = Math.Max(1, ScrollRange(GridControl.ViewRect).Page);
            switch (key)
            {
                case Keys.Up: MoveFocus(order, -1); break;
                case Keys.Down: MoveFocus(order, 1); break;
                case Keys.PageUp: MoveFocus(order, -page); break;
                case Keys.PageDown: MoveFocus(order, page); break;
                case Keys.Home: MoveFocus(order, -order.Count); break;
                case Keys.End: MoveFocus(order, order.Count); break;
            }
        }

        /// <summary>The column headers, then one block per shown row, laid out for the page width.</summary>
        internal override List<(int Height, Action<Graphics, Rectangle> Draw)> PrintBlocks(int width, out (int Height, Action<Graphics, Rectangle> Draw) header)
        {
            Font font = GridControl.Font;
            int h = RowHeight;
            var cols = ColumnLayout(0, width);
            List<(GridColumn, int, int)> At(Rectangle r) => cols.Select(c => (c.Column, c.X + r.X, c.Width)).ToList();
            string caption = OptionsView.ShowViewCaption ? ViewCaption : null;
            int headers = OptionsView.ShowColumnHeaders ? h : 0;
            header = (headers + (caption != null ? h : 0), (g, r) =>
            {
                if (caption != null)
                {
                    using (var bold = new Font(font, FontStyle.Bold)) DrawText(g, caption, bold, Color.Black, new Rectangle(r.X, r.Y, r.Width, h), StringAlignment.Near);
                }

                if (headers > 0) DrawHeader(g, new Rectangle(r.X, r.Bottom - h, r.Width, h), At(r));
            });
            return Enumerable.Range(0, VisibleCount).Select(VisibleHandle)
                .Select(handle => (h, (Action<Graphics, Rectangle>)((g, r) => DrawRow(g, handle, r, At(r), font, false))))
                .ToList();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>What lies under a point of a GridView: InRow is true over a group or data row.</summary>
    public class GridHitInfo
    {
        public bool InRow { get; internal set; }
        public int RowHandle { get; internal set; } = int.MinValue;
    }
}
