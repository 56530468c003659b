// Stand-in for DevExpress XtraGrid columns (not served by any registry): a column binds a grid or
// tile view to one property of the bound objects by FieldName and formats its values.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private string caption = "";
        private bool visible;
        private int visibleIndex = -1;

        internal ColumnView View { get; set; }

        public string Name { get; set; }
        public string FieldName { get; set; } = "";
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public int GroupIndex { get; set; } = -1;
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo GroupFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public RepositoryItem ColumnEdit { get; set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; View?.OnColumnChanged(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; View?.OnColumnChanged(); }
        }

        /// <summary>Position among the shown columns; a negative index hides the column.</summary>
        public int VisibleIndex
        {
            get { return visible ? visibleIndex : -1; }
            set { visibleIndex = value; visible = value >= 0; View?.OnColumnChanged(); }
        }

        /// <summary>Sort key among shown columns: its index, or after all indexed ones when it has none.</summary>
        internal int Order => visibleIndex < 0 ? int.MaxValue : visibleIndex;

        /// <summary>The bound property of row (by FieldName), or null.</summary>
        internal object GetValue(object row) => GetValue(row, FieldName);

        internal static object GetValue(object row, string field)
        {
            PropertyDescriptor p = row == null ? null : TypeDescriptor.GetProperties(row)[field];
            return p?.GetValue(row);
        }

        /// <summary>The text a cell shows: the editor's text for the value (image combo), else DisplayFormat's.</summary>
        internal string GetDisplayText(object row)
        {
            object value = GetValue(row);
            return ColumnEdit != null ? ColumnEdit.GetDisplayText(value) : DisplayFormat.Format(value);
        }

        internal Image GetImage(object row) => (ColumnEdit as RepositoryItemImageComboBox)?.GetImage(GetValue(row));
    }

    public class OptionsColumn
    {
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get; set; } = true;
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    /// <summary>The columns of one view; adding a column ties it to the view.</summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly ColumnView view;

        internal GridColumnCollection(ColumnView view) { this.view = view; }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn c in columns) Add(c);
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.View = view;
            base.InsertItem(index, item);
            view.OnColumnChanged();
        }
    }

    /// <summary>The sort order of a view, first key first; with GroupCount 1 the first key also groups.</summary>
    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        private readonly ColumnView view;

        internal GridColumnSortInfoCollection(ColumnView view) { this.view = view; }

        public void AddRange(GridColumnSortInfo[] sortInfos)
        {
            foreach (GridColumnSortInfo s in sortInfos) Items.Add(s);
            view.RefreshData();
        }

        protected override void InsertItem(int index, GridColumnSortInfo item)
        {
            base.InsertItem(index, item);
            view.RefreshData();
        }
    }
}
