/*
 * Builds a team workload dashboard from every active task plus tasks completed since a cutoff,
 * then shows it as tiles, two charts and a grid of stuck tasks. LoadData takes the period filter,
 * hands both task lists to TaskWorkload.Build on a worker thread, and Show binds the resulting
 * summary on the UI thread. The _loading flag lets only one load run at a time. Refresh, a period
 * change and closing an opened task all reload.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using PriteMex.Data;

namespace PriteMex
{
    public partial class frmTaskDashboard : XtraForm
    {
        const int MaxPeopleInChart = 10;
        /// <summary>
        /// Same colour as the Overdue bar series in the designer, so tiles, chart and grid match.
        /// </summary>
        static readonly Color OverdueColor = Color.FromArgb(209, 52, 56);

        readonly TaskStore _store = new TaskStore();
        /// <summary>
        /// Set for the whole of a load; extra LoadData calls return at once instead of queuing.
        /// </summary>
        bool _loading;

        public frmTaskDashboard() { InitializeComponent(); }

        private void frmTaskDashboard_Load(object sender, EventArgs e)
        {
            btnRefresh.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_refresh");
            lblOverdueValue.Appearance.ForeColor = OverdueColor;
            LoadData();
        }

        private async void LoadData()
        {
            if (_loading) return;
            _loading = true;
            btnRefresh.Enabled = false;
            lblUpdated.Text = "Loading…";

            try
            {
                DateTime now = DateTime.Now;
                DateTime weeksFrom = TaskWorkload.WeekStart(now.Date).AddDays(-49);
                // Takes the earlier of the weekly chart's start and 30 days back, so one query
                // covers both the trend chart and the 30-day average.
                DateTime since = weeksFrom < now.AddDays(-30) ? weeksFrom : now.AddDays(-30);
                DateTime? touchedSince = TouchedSince(now);

                WorkloadSummary s = await Task.Run(() => TaskWorkload.Build(
                    _store.GetAllActiveTasks(), _store.GetAllCompletedSince(since), now, touchedSince));
                // The form may have closed during the await; touching its controls then would
                // fail.
                if (IsDisposed) return;
                Show(s);
                lblUpdated.Text = "Updated " + now.ToString("t") + " · everyone's open tasks"
                    + (s.HiddenStale > 0 ? " · " + s.HiddenStale.ToString("N0") + " older tasks with no reply in this period are left out" : "");
            }
            catch (Exception ex)
            {
                lblUpdated.Text = "Couldn't load the figures.";
                TaskUi.Error(this, "load the dashboard", ex);
            }
            finally
            {
                _loading = false;
                if (!IsDisposed) btnRefresh.Enabled = true;
            }
        }

        private void Show(WorkloadSummary s)
        {
            lblOpenValue.Text = s.OpenTasks.ToString("N0");
            lblOverdueValue.Text = s.Overdue.ToString("N0");
            lblUnreadValue.Text = s.Unread.ToString("N0");
            // For example 0.4 shows "< 1 day", 1.04 shows "1 day", and 1.06 rounds to "1.1 days".
            lblAvgValue.Text = !s.AvgDaysToComplete.HasValue ? "–"
                : (s.AvgDaysToComplete.Value < 1 ? "< 1 day"
                   : s.AvgDaysToComplete.Value.ToString("0.#") + (s.AvgDaysToComplete.Value < 1.05 ? " day" : " days"));
            lblAvgCaption.Text = "Average time to complete (" + s.CompletedLast30Days + " done in 30 days)";

            // Keeps the first ten people in the order People gives, reversed before binding to the
            // rotated chart.
            chartPeople.DataSource = s.People.Take(MaxPeopleInChart).Reverse().ToList();
            chartTrend.DataSource = s.Weeks;
            gridStuck.DataSource = s.Stuck;
        }

        private DateTime? TouchedSince(DateTime now)
        {
            // Indexes follow the designer's item order; "All open tasks" and no selection return
            // null.
            switch (cboPeriod.SelectedIndex)
            {
                case 0: return now.Date.AddDays(-30);
                case 1: return now.Date.AddDays(-90);
                case 2: return now.Date.AddYears(-1);
                default: return null;
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e) { LoadData(); }

        private void cboPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips the change made while the designer sets up, before the form is visible; Load
            // does the first fetch.
            if (Visible) LoadData();
        }

        private void viewStuck_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (e.Column != colDays && e.Column != colTarget) return;
            StuckTask t = viewStuck.GetRow(e.RowHandle) as StuckTask;
            if (t != null && t.Overdue) e.Appearance.ForeColor = OverdueColor;
        }

        private void viewStuck_DoubleClick(object sender, EventArgs e)
        {
            // MousePosition is in screen coordinates, so it is converted to the grid's before
            // hit-testing.
            GridHitInfo info = viewStuck.CalcHitInfo(gridStuck.PointToClient(MousePosition));
            if (!info.InRow) return;
            StuckTask t = viewStuck.GetRow(info.RowHandle) as StuckTask;
            if (t == null) return;

            try
            {
                var f = new frmTaskN { iAction = 2, iIdKey = t.IdKey };
                // Reloads when the task form closes unless this dashboard has already closed.
                f.FormClosed += (s, a) => { if (!IsDisposed) LoadData(); };
                f.Show(this);
            }
            catch (Exception ex) { TaskUi.Error(this, "open the task", ex); }
        }
    }
}
