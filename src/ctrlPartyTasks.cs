/*
 * Shows one customer's or supplier's tasks in a month-grouped grid, with a summary line and a
 * read-only detail pane. ShowParty sets the party and starts LoadData. LoadData builds the
 * timeline on a background thread and passes it to ApplyFilter, which binds the grid, rewrites the
 * counts, restores focus and fills the detail through ShowDetail. _all keeps the last loaded list,
 * and every filter, count and refocus works from it. Opening or adding a task shows frmTaskN, and
 * closing that form reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using DevExpress.Utils;
using DevExpress.Utils.Text;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MelvinixCommon;
using MelvinixCore;
using MelvinixShared;
using MelvinixDataLib;
using MelvinixFAC;

using System.Threading.Tasks;
namespace PriteMex
{
    /// <summary>One party's task board.</summary>
    public partial class ctrlPartyTasks : DevExpress.XtraEditors.XtraUserControl, IPartyTasksView
    {
        private readonly PriteMex.Data.TaskStore _store = new PriteMex.Data.TaskStore();
        private string _prefix; // "CUST" / "SUP"
        private string _number; // debtor / creditor number
        private string _name;
        /// <summary>
        /// Unfiltered list from the latest accepted load; the summary counts always use it, so
        /// "Open tasks only" changes the rows but not the totals.
        /// </summary>
        private List<PriteMex.Data.PartyTaskItem> _all = new List<PriteMex.Data.PartyTaskItem>();
        /// <summary>
        /// Each LoadData increments this, and a finished load whose number no longer matches is
        /// discarded, so when loads overlap only the newest one writes _all.
        /// </summary>
        private int _loadVersion;
        public System.Windows.Forms.Control View
        {
            get { return this; }
        }
        public ctrlPartyTasks()
        {
            InitializeComponent();
            btnNew.ImageOptions.SvgImage = TaskUi.Icon("outlook%20inspired/newtask");
            btnRefresh.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_refresh");

            for (int i = 0; i < TaskUi.StateIcons.Length; i++)
            {
                var img = TaskUi.Icon(TaskUi.StateIcons[i]);
                if (img != null) svgStateIcons.Add("state" + i, img);
            }
        }

        public void ShowParty(string prefix, string number, string name)
        {
            // Any prefix other than "SUP", null included, is treated as "CUST".
            _prefix = prefix == "SUP" ? "SUP" : "CUST";
            _number = (number ?? "").Trim();
            _name = (name ?? "").Trim();
            LoadData();
        }

        private async void LoadData(int? keepIdKey = null)
        {
            // With no party number nothing loads and the summary keeps its previous text; the
            // version still moves on, so a load still running for the previous party is dropped.
            var version = ++_loadVersion;
            if (string.IsNullOrEmpty(_number)) return;
            lblSummary.Text = "Loading tasks…";
            try
            {
                // The background lambda reads these locals, so it uses the party and date as they
                // were when the load started, even if ShowParty runs again meanwhile.
                string prefix = _prefix, number = _number;
                DateTime today = DateTime.Today;
                var data = await Task.Run(() => PriteMex.Data.TaskViews.PartyTimeline(
                    _store.GetPartyTasks(prefix, number), today));
                // Example: ShowParty for A takes version 1, then B takes version 2; if A finishes
                // last, 1 != 2 and its result is dropped.
                if (IsDisposed || version != _loadVersion) return;
                _all = data;
                ApplyFilter(keepIdKey);
            }
            catch (Exception ex)
            {
                if (!IsDisposed && version == _loadVersion) lblSummary.Text = "Couldn't load the tasks: " + ex.Message;
            }
        }

        private void ApplyFilter(int? keepIdKey)
        {
            // With the box unchecked the grid is bound to _all itself.
            var shown = chkOpenOnly.Checked ? _all.Where(i => i.IsOpen).ToList() : _all;
            gridTimeline.DataSource = shown;

            int open = _all.Count(i => i.IsOpen), overdue = _all.Count(i => i.IsOverdue);
            string party = _prefix == "SUP" ? "supplier" : "customer";
            // Example: 5 tasks, 2 open, 1 overdue gives "5 tasks · 2 open · 1 overdue"; the
            // overdue part is left out at zero.
            lblSummary.Text = _all.Count == 0
                ? "No tasks for this " + party + " yet."
                : Plural(_all.Count, "task") + " · " + open + " open" + (overdue > 0 ? " · " + overdue + " overdue" : "");

            // int.MinValue marks "no row"; the first data row is used when no id is given or the
            // task is not among the shown rows, such as a closed task hidden by the open-only
            // filter.
            int row = keepIdKey.HasValue ? viewTimeline.LocateByValue("IdKey", keepIdKey.Value) : int.MinValue;
            if (row == int.MinValue) row = FirstDataRow();
            if (row != int.MinValue)
            {
                viewTimeline.FocusedRowHandle = row;
                viewTimeline.MakeRowVisible(row);
            }
            ShowDetail(FocusedItem());
        }

        private static string Plural(int n, string word) { return n + " " + word + (n == 1 ? "" : "s"); }

        /// <summary>
        /// Month group headers are also visible rows, so this walks rows in display order and
        /// returns the first real task row, or int.MinValue if there is none.
        /// </summary>
        private int FirstDataRow()
        {
            for (int i = 0; i < viewTimeline.RowCount; i++)
            {
                int handle = viewTimeline.GetVisibleRowHandle(i);
                if (viewTimeline.IsDataRow(handle)) return handle;
            }
            return int.MinValue;
        }

        private PriteMex.Data.PartyTaskItem FocusedItem()
        {
            // A focused group header has no task behind it, so the result is null.
            return viewTimeline.IsDataRow(viewTimeline.FocusedRowHandle)
                ? viewTimeline.GetRow(viewTimeline.FocusedRowHandle) as PriteMex.Data.PartyTaskItem
                : null;
        }

        /// <summary>
        /// Notes and conversation are read from the store each time focus changes; the pane is
        /// cleared when there is no item or the task no longer exists.
        /// </summary>
        private void ShowDetail(PriteMex.Data.PartyTaskItem item)
        {
            if (item == null) { memDetail.Text = ""; return; }
            try
            {
                var task = _store.GetTask(item.IdKey);
                if (task == null) { memDetail.Text = ""; return; }
                var sb = new StringBuilder();
                sb.Append(item.Subject).Append(" — ").Append(item.From).Append(" → ").Append(item.To)
                  .Append(" · ").Append(item.Status).Append("\r\n");
                if (!string.IsNullOrWhiteSpace(task.Notes)) sb.Append("\r\nTask notes:\r\n").Append(task.Notes.Trim()).Append("\r\n");
                string thread = _store.GetThread(task);
                if (!string.IsNullOrWhiteSpace(thread)) sb.Append("\r\nConversation:\r\n").Append(thread.Trim());
                memDetail.Text = sb.ToString();
            }
            catch (Exception ex) { memDetail.Text = "Couldn't load the task: " + ex.Message; }
        }

        private void viewTimeline_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            ShowDetail(FocusedItem());
        }

        private void viewTimeline_DoubleClick(object sender, EventArgs e)
        {
            // The hit test uses the mouse position so that a double-click on a group header or
            // empty space opens nothing.
            var hit = viewTimeline.CalcHitInfo(gridTimeline.PointToClient(System.Windows.Forms.Control.MousePosition));
            if (!hit.InRow) return;
            var item = viewTimeline.GetRow(hit.RowHandle) as PriteMex.Data.PartyTaskItem;
            if (item != null) OpenTask(item.IdKey);
        }

        private void viewTimeline_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            var item = viewTimeline.GetRow(e.RowHandle) as PriteMex.Data.PartyTaskItem;
            if (item == null) return;
            // Rows that are not open are greyed across every column and never styled as overdue;
            // open overdue rows are red only in Status and Target.
            if (!item.IsOpen)
            {
                e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.DisabledText;
                return;
            }
            if (item.IsOverdue && (e.Column == colStatus || e.Column == colTarget))
                e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical;
        }

        private void OpenTask(int idKey)
        {
            try
            {
                var f = new frmTaskN { iAction = 2, iIdKey = idKey };
                // The reload after the editor closes refocuses the same task. The IsDisposed check
                // covers the panel being closed while the form was still open.
                f.FormClosed += (s, a) => { if (!IsDisposed) LoadData(idKey); };
                f.Show(FindForm());
            }
            catch (Exception ex) { TaskUi.Error(FindForm(), "open the task", ex); }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(_number)) return;
            try
            {
                var f = new frmTaskN { iAction = 1 };
                f.iTransactionType = _prefix == "SUP" ? "SUPPLIER" : "CUSTOMER";
                f.iTransactionNumber = _number;
                // The party is passed as prefix and number joined by a slash, e.g. "CUST/10025".
                f.iCustSupNumber = _prefix + "/" + _number;
                f.iName = _name;
                f.IsfromMainTask = false;
                // The new task's id is not known here, so the reload focuses the first row.
                f.FormClosed += (s, a) => { if (!IsDisposed) LoadData(); };
                f.Show(FindForm());
            }
            catch (Exception ex) { TaskUi.Error(FindForm(), "start a new task", ex); }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            var focused = FocusedItem();
            // The focused task's id is passed so that it stays selected after the reload.
            LoadData(focused != null ? focused.IdKey : (int?)null);
        }

        private void chkOpenOnly_CheckedChanged(object sender, EventArgs e)
        {
            var focused = FocusedItem();
            // Filtering keeps the focused task selected when it is still shown; otherwise focus
            // goes to the first row.
            ApplyFilter(focused != null ? focused.IdKey : (int?)null);
        }
    }
}
