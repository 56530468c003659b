// Stand-in for DevExpress XtraGrid base views (not served by any registry): the row engine that
// grid and tile views share. Rows come from the GridControl's DataSource; data rows get handles
// 0..n-1 in the current sorted and filtered order, group rows -1, -2, ... (GridView only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void CustomDrawEventHandler(object sender, CustomDrawEventArgs e);
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance)
        {
            Cache = cache;
            Bounds = bounds;
            Appearance = appearance;
        }

        public GraphicsCache Cache { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public bool Handled { get; set; }
    }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public class ColumnViewOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }

    /// <summary>A way of showing the rows of a GridControl; the control paints and feeds input to its MainView.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl grid;
        private int updateCount;

        public string Name { get; set; }
        public string ViewCaption { get; set; }
        public event EventHandler DoubleClick;
        public event KeyEventHandler KeyDown;

        public GridControl GridControl
        {
            get { return grid; }
            set
            {
                grid = value;
                if (value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        public void BeginUpdate() => updateCount++;

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0) Invalidate();
        }

        internal bool IsMain => grid != null && grid.MainView == this;

        internal void Invalidate()
        {
            if (updateCount == 0 && IsMain) grid.Invalidate();
        }

        internal abstract void RefreshData();

        /// <summary>Scroll range in the view's own units: (total, visible page).</summary>
        internal abstract (int Total, int Page) ScrollRange(Rectangle bounds);
        internal abstract int WheelStep { get; }
        internal abstract void Draw(Graphics g, Rectangle bounds);
        internal abstract List<(int Height, Action<Graphics, Rectangle> Draw)> PrintBlocks(int width, out (int Height, Action<Graphics, Rectangle> Draw) header);
        internal virtual void OnMouseDown(MouseEventArgs e) { }
        internal virtual void OnMouseClick(MouseEventArgs e) { }
        internal virtual void OnMouseDoubleClick(MouseEventArgs e) { }
        internal virtual void OnNavigate(Keys key) { }

        internal void RaiseDoubleClick() => DoubleClick?.Invoke(this, EventArgs.Empty);
        internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
    }

    /// <summary>A view of rows and columns: sorting, find filtering, row handles and focus.</summary>
    public abstract class ColumnView : BaseView
    {
        /// <summary>Data rows in handle order, with their index in the data source.</summary>
        private readonly List<object> rows = new List<object>();
        private readonly List<int> sourceIndex = new List<int>();
        /// <summary>Group rows: handle -(i+1) is groups[i]; First/Count give its data rows.</summary>
        private readonly List<(object Value, int First, int Count)> groups = new List<(object, int, int)>();
        /// <summary>Row handles in display order (group rows and data rows).</summary>
        private readonly List<int> visible = new List<int>();
        private int focused = int.MinValue;
        private string findText = "";

        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo = new GridColumnSortInfoCollection(this);
        }

        public GridColumnCollection Columns { get; }
        public GridColumnSortInfoCollection SortInfo { get; }
        public bool IsFindPanelVisible { get; private set; }
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CustomDrawEventHandler CustomDrawEmptyForeground;

        /// <summary>Setting it from code moves the focus, raises FocusedRowChanged and scrolls the row into view.</summary>
        public int FocusedRowHandle
        {
            get { return focused; }
            set
            {
                if (value != int.MinValue && !IsValidHandle(value)) return;
                SetFocus(value);
                if (value != int.MinValue) MakeVisible(value);
            }
        }

        public object GetRow(int rowHandle) => IsDataRow(rowHandle) ? rows[rowHandle] : null;
        public object GetFocusedRow() => GetRow(focused);
        public bool IsDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count;

        /// <summary>The handle of the row at dataSourceIndex in the DataSource, or int.MinValue if it is not shown.</summary>
        public int GetRowHandle(int dataSourceIndex)
        {
            int h = sourceIndex.IndexOf(dataSourceIndex);
            return h < 0 ? int.MinValue : h;
        }

        /// <summary>The first data row whose fieldName property equals value, or int.MinValue.</summary>
        public int LocateByValue(string fieldName, object value)
        {
            for (int h = 0; h < rows.Count; h++)
            {
                if (Equals(GridColumn.GetValue(rows[h], fieldName), value)) return h;
            }

            return int.MinValue;
        }

        public void ShowFindPanel()
        {
            IsFindPanelVisible = true;
            if (IsMain) GridControl.SyncFindPanel(true);
        }

        /// <summary>Closing the find panel also clears its filter.</summary>
        public void HideFindPanel()
        {
            IsFindPanelVisible = false;
            SetFindText("");
            if (IsMain) GridControl.SyncFindPanel(false);
        }

        internal string FindText => findText;

        internal void SetFindText(string text)
        {
            text = (text ?? "").Trim();
            if (text == findText) return;
            findText = text;
            RefreshData();
        }

        /// <summary>The column that groups the rows (GridView with GroupCount > 0), or null.</summary>
        internal virtual GridColumn GroupColumn => null;

        /// <summary>Columns shown, in VisibleIndex order.</summary>
        internal List<GridColumn> ShownColumns() =>
            Columns.Where(c => c.Visible && c != GroupColumn).OrderBy(c => c.Order).ToList();

        internal int VisibleCount => visible.Count;
        internal int VisibleHandle(int index) => index >= 0 && index < visible.Count ? visible[index] : int.MinValue;
        internal int VisibleIndexOf(int handle) => visible.IndexOf(handle);
        internal IEnumerable<int> DataHandles => Enumerable.Range(0, rows.Count);
        internal bool IsValidHandle(int h) => IsDataRow(h) || (h < 0 && -h - 1 < groups.Count);
        internal (object Value, int First, int Count) GroupOf(int groupHandle) => groups[-groupHandle - 1];

        internal void OnColumnChanged()
        {
            if (findText.Length > 0) RefreshData();
            else Invalidate();
        }

        /// <summary>Rebuilds rows, groups and display order, keeping focus on the same object when it stays, else on handle 0.</summary>
        internal override void RefreshData()
        {
            object focusedRow = GetFocusedRow();
            IList source = GridControl?.DataSource as IList ?? (GridControl?.DataSource as IEnumerable)?.Cast<object>().ToList();
            var keys = SortInfo.Select(s => (s.Column, s.SortOrder)).ToList();
            GridColumn groupColumn = GroupColumn;
            if (groupColumn != null)
            {
                int at = keys.FindIndex(k => k.Column == groupColumn);
                var groupKey = at < 0 ? (groupColumn, ColumnSortOrder.Ascending) : keys[at];
                if (at >= 0) keys.RemoveAt(at);
                keys.Insert(0, groupKey);
            }

            IEnumerable<int> order = Enumerable.Range(0, source?.Count ?? 0).Where(i => Matches(source[i]));
            IOrderedEnumerable<int> sorted = null;
            foreach (var (column, sortOrder) in keys.Where(k => k.Column != null && k.SortOrder != ColumnSortOrder.None))
            {
                Func<int, object> key = i => column.GetValue(source[i]);
                bool desc = sortOrder == ColumnSortOrder.Descending;
                sorted = sorted == null
                    ? (desc ? order.OrderByDescending(key, Comparer<object>.Default) : order.OrderBy(key, Comparer<object>.Default))
                    : (desc ? sorted.ThenByDescending(key, Comparer<object>.Default) : sorted.ThenBy(key, Comparer<object>.Default));
            }

            rows.Clear();
            sourceIndex.Clear();
            groups.Clear();
            visible.Clear();
            foreach (int i in (IEnumerable<int>)sorted ?? order)
            {
                object row = source[i];
                if (groupColumn != null)
                {
                    object value = groupColumn.GetValue(row);
                    if (groups.Count == 0 || !Equals(groups[groups.Count - 1].Value, value))
                    {
                        groups.Add((value, rows.Count, 0));
                        visible.Add(-groups.Count);
                    }

                    var g = groups[groups.Count - 1];
                    groups[groups.Count - 1] = (g.Value, g.First, g.Count + 1);
                }

                visible.Add(rows.Count);
                rows.Add(row);
                sourceIndex.Add(i);
            }

            int target = rows.Count > 0 ? 0 : int.MinValue;
            for (int h = 0; h < rows.Count && focusedRow != null; h++)
            {
                if (ReferenceEquals(rows[h], focusedRow)) target = h;
            }

            // A new row at the same handle also counts as a focus change, so a filter or a new list
            // refreshes what follows the focused row.
            SetFocus(target, !ReferenceEquals(GetRow(target), focusedRow));
            Invalidate();
        }

        /// <summary>True when the find text is empty or some shown column's text contains it.</summary>
        private bool Matches(object row)
        {
            return findText.Length == 0
                   || Columns.Any(c => c.Visible && c.GetDisplayText(row).IndexOf(findText, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        private void SetFocus(int handle, bool rowChanged = false)
        {
            if (handle == focused && !rowChanged) return;
            int prev = focused;
            focused = handle;
            Invalidate();
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, handle));
        }

        internal abstract void MakeVisible(int handle);

        /// <summary>Raises CustomDrawEmptyForeground for an empty view.</summary>
        internal void DrawEmpty(Graphics g, Rectangle bounds)
        {
            var e = new CustomDrawEventArgs(new GraphicsCache(g), bounds, new AppearanceObject { Font = GridControl.Font });
            CustomDrawEmptyForeground?.Invoke(this, e);
        }

        /// <summary>Moves the focus by delta rows in display order (PageUp/PageDown pass a page).</summary>
        internal void MoveFocus(IList<int> order, int delta)
        {
            if (order.Count == 0) return;
            int at = order.IndexOf(focused);
            at = Math.Max(0, Math.Min(order.Count - 1, at < 0 ? 0 : at + delta));
            FocusedRowHandle = order[at];
        }

        /// <summary>Draws text in bounds, one line with an ellipsis unless lines > 1.</summary>
        internal static void DrawText(Graphics g, string text, Font font, Color color, Rectangle bounds, StringAlignment align, int lines = 1)
        {
            using (var brush = new SolidBrush(color))
            using (var format = new StringFormat())
            {
                format.Alignment = align;
                format.LineAlignment = lines > 1 ? StringAlignment.Near : StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                // One line: wrapping limited to whole lines is what makes Mono draw the ellipsis.
                if (lines <= 1) format.FormatFlags = StringFormatFlags.LineLimit;
                g.DrawString(text, font, brush, bounds, format);
            }
        }

        /// <summary>A copy of an appearance, for the per-cell or per-tile events to change.</summary>
        internal static AppearanceObject Copy(AppearanceObject a) => new AppearanceObject
        {
            BackColor = a.BackColor, ForeColor = a.ForeColor, Font = a.Font, FontSizeDelta = a.FontSizeDelta, FontStyleDelta = a.FontStyleDelta
        };
    }
}
