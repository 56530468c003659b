/*
 * Lists the user's task templates in a grid and edits the focused one in the panel beside it. Load
 * fills the task codes and recipient tokens, then LoadTemplates binds the list and passes the
 * focused row to Edit, which fills the editors and keeps a copy in _current. FromEditor reads the
 * editors back into a new template for the schedule preview, for saving and for use. Two shared
 * flags steer the events: _loading mutes handlers while the code itself sets editors or focus, and
 * _dirty marks unsaved edits so that switching rows, starting a new template or closing asks
 * before throwing them away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using PriteMex.Data;

namespace PriteMex
{
    /// <summary>
    /// The task templates: saved tasks that can repeat on a schedule (daily, on weekdays,
    /// weekly or monthly). Templates are created, changed, shared and deleted here and the
    /// next run date is shown; one can be used to start a new task, or, in picker mode,
    /// chosen as the draft for one.
    /// </summary>
    public partial class frmTaskTemplates : DevExpress.XtraEditors.XtraForm
    {
        readonly TaskStore _store = new TaskStore();
        string _user;
        bool _taskSupervisor;
        /// <summary>
        /// Holds what the store returned for this user; it is the grid's data source and the source
        /// btnUse_Click takes saved templates from.
        /// </summary>
        List<TaskTemplate> _templates = new List<TaskTemplate>();
        /// <summary>
        /// The template being edited, kept apart from the grid's row objects; it is null only after
        /// a delete and before the next Edit.
        /// </summary>
        TaskTemplate _current;
        /// <summary>
        /// Set by any user edit and by opening an outside Draft; cleared only by a successful save
        /// or delete.
        /// </summary>
        bool _dirty;
        /// <summary>
        /// While true, editor_Changed and viewTemplates_FocusedRowChanged return at once, so values
        /// set in code neither mark the editor dirty nor start a row switch.
        /// </summary>
        bool _loading;

        public frmTaskTemplates()
        {
            InitializeComponent();
        }

        /// <summary>Template picker mode: choosing "Use this template" returns it as
        /// <see cref="Chosen"/> instead of starting a task.</summary>
        public bool PickMode { get; set; }
        /// <summary>
        /// A template passed in before the form is shown; Load opens it in the editor in place of
        /// the first grid row.
        /// </summary>
        public TaskTemplate Draft { get; set; }
        public TaskTemplate Chosen { get; private set; }

        private void frmTaskTemplates_Load(object sender, EventArgs e)
        {
            _user = TaskUi.CurrentUser;
            _taskSupervisor = TaskUi.IsTaskSupervisor;
            // These icon paths are handed to TaskUi.Icon as written.
            btnNewTemplate.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_add");
            btnDelete.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_remove");
            btnSave.ImageOptions.SvgImage = TaskUi.Icon("outlook%20inspired/save");
            btnUse.ImageOptions.SvgImage = TaskUi.Icon("outlook%20inspired/newtask");
            btnUse.Text = PickMode ? "Use this template" : "New task from it";

            try
            {
                cboTaskCode.Properties.Items.AddRange(_store.GetTaskCodes().ToArray());
                // Each user token is valued "U:" plus the normalized name and each group token
                // "G:" plus the group name, so one token list can hold both kinds of recipient.
                foreach (string user in _store.GetUsers())
                    tokTo.Properties.Tokens.Add(new TokenEditToken(TaskNames.Normalize(user), "U:" + TaskNames.Normalize(user)));
                foreach (string group in _store.GetGroups())
                    tokTo.Properties.Tokens.Add(new TokenEditToken(group + " (group)", "G:" + group));
                LoadTemplates(null);
            }
            catch (Exception ex)
            {
                TaskUi.Error(this, "load the templates (they are set up when melvinix starts; sign in again if this is the first time)", ex);
            }
            // If LoadTemplates already put the first row in the editor, a Draft replaces it; an
            // empty list gets a blank template so the editor is never left unset.
            if (Draft != null)
                Edit(Draft);
            else if (_templates.Count == 0)
                Edit(NewTemplate());
        }

        private TaskTemplate NewTemplate()
        {
            return new TaskTemplate
            {
                Owner = _user,
                Name = "",
                ResponseRequired = true,
                Active = true,
                DueInDays = 0,
                TaskCode = cboTaskCode.Properties.Items.Count > 0 ? Convert.ToString(cboTaskCode.Properties.Items[0]) : ""
            };
        }

        private void LoadTemplates(int? selectId)
        {
            _templates = _store.GetTemplates(_user);
            _loading = true;
            try
            {
                gridTemplates.DataSource = _templates;
                // The code treats int.MinValue as no row. If the wanted Id is missing, or none was
                // given, focus falls back to the first row; an empty list leaves focus alone.
                int handle = selectId.HasValue ? viewTemplates.LocateByValue("Id", selectId.Value) : int.MinValue;
                if (handle == int.MinValue && _templates.Count > 0)
                    handle = viewTemplates.GetRowHandle(0);
                if (handle != int.MinValue)
                    viewTemplates.FocusedRowHandle = handle;
            }
            finally
            {
                _loading = false;
            }
            // Edit is called here once the flag is cleared, because the focus change above was
            // muted and would not have loaded the row itself.
            if (viewTemplates.GetFocusedRow() is TaskTemplate t)
                Edit(t);
        }

        private void Edit(TaskTemplate t)
        {
            _loading = true;
            try
            {
                // The editors are filled from t, while _current keeps a copy of it; FromEditor
                // later starts from that copy.
                _current = t.Copy();
                txtName.Text = t.Name;
                tokTo.EditValue = TaskRecurrence.SplitTokens(t.Recipients).Cast<object>().ToList();
                // The task code combo has its text editor disabled, so a code that is not in the
                // list is added to it; otherwise the template's code could not be shown.
                if (!string.IsNullOrWhiteSpace(t.TaskCode) && !cboTaskCode.Properties.Items.Contains(t.TaskCode))
                    cboTaskCode.Properties.Items.Add(t.TaskCode);
                cboTaskCode.EditValue = t.TaskCode;
                txtSubject.Text = t.Subject;
                memNotes.Text = t.Notes;
                tglResponse.IsOn = t.ResponseRequired;
                spnDueDays.Value = Math.Max(0, t.DueInDays);
                cboRepeat.SelectedIndex = (int)t.Repeat;
                // The weekday combo defaults to Monday (day 1) when the template is not weekly or
                // has no day set.
                cboWeekday.SelectedIndex = WeekdayIndex(t.Repeat == TaskRepeat.Weekly ? (t.RepeatDay ?? 1) : 1);
                // The month day is kept within 1..31, the spinner's range: a stored 40 shows as 31
                // and a stored 0 as 1.
                spnMonthDay.Value = t.Repeat == TaskRepeat.Monthly ? Math.Max(1, Math.Min(31, t.RepeatDay ?? 1)) : 1;
                chkShared.Checked = t.Shared;
                chkActive.Checked = t.Active;
                lblOwner.Text = t.Id == 0 ? "New template" : "Made by " + TaskNames.Normalize(t.Owner)
                    + (t.LastRun.HasValue ? " · last created " + t.LastRun.Value.ToString("g") : "");
            }
            finally
            {
                _loading = false;
            }
            // Only a Draft passed in from outside opens as already changed, so leaving it prompts;
            // a saved template or a blank new one opens clean.
            _dirty = t.Id == 0 && Draft != null && ReferenceEquals(t, Draft);
            ApplyRights();
            ShowSchedule();
        }

        // DayOfWeek is Sunday=0..Saturday=6; the weekday combo runs Monday..Sunday.
        private static int WeekdayIndex(int dayOfWeek) => (dayOfWeek % 7 + 6) % 7;
        /// <summary>
        /// Worked example: combo index 0 (Monday) gives 1, index 2 (Wednesday) gives 3, and index 6
        /// (Sunday) gives (6+1)%7 = 0.
        /// </summary>
        private static int DayOfWeekFromIndex(int index) => (index + 1) % 7;

        private TaskTemplate FromEditor()
        {
            // Fields with no editor, such as Id, Owner, LastRun and NextRun, come from _current's
            // copy.
            TaskTemplate t = _current.Copy();
            t.Name = (txtName.Text ?? "").Trim();
            t.Recipients = TaskRecurrence.JoinTokens(TokenValues());
            t.TaskCode = (cboTaskCode.Text ?? "").Trim();
            t.Subject = (txtSubject.Text ?? "").Trim();
            t.Notes = memNotes.Text ?? "";
            t.ResponseRequired = tglResponse.IsOn;
            t.DueInDays = (int)spnDueDays.Value;
            // A missing selection (-1) counts as index 0; the cast depends on the repeat combo's
            // item order matching the TaskRepeat values.
            t.Repeat = (TaskRepeat)Math.Max(0, cboRepeat.SelectedIndex);
            // RepeatDay is a day of the week for weekly templates and a day of the month for
            // monthly ones; every other repeat stores null.
            t.RepeatDay = t.Repeat == TaskRepeat.Weekly ? (int?)DayOfWeekFromIndex(Math.Max(0, cboWeekday.SelectedIndex))
                        : t.Repeat == TaskRepeat.Monthly ? (int?)(int)spnMonthDay.Value
                        : null;
            t.Shared = chkShared.Checked;
            t.Active = chkActive.Checked;
            return t;
        }

        private IEnumerable<string> TokenValues()
        {
            // The token editor's value may be a single string of comma- or semicolon-separated
            // values or a list of them (Edit sets a list), so both forms are read.
            if (tokTo.EditValue is string s)
                return s.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim());
            if (tokTo.EditValue is System.Collections.IEnumerable chosen)
                return chosen.Cast<object>().Where(o => o != null).Select(o => Convert.ToString(o).Trim());
            return Enumerable.Empty<string>();
        }

        /// <summary>The template currently in the editor may be changed by this user: a new
        /// one, or one that <see cref="TaskRecurrence.CanEdit"/> allows them.</summary>
        private bool CanEditCurrent => _current != null
            && (_current.Id == 0 || TaskRecurrence.CanEdit(_current, _user, _taskSupervisor));

        private void ApplyRights()
        {
            // A template this user may not change is shown read only; only "Use it" remains.
            bool editable = CanEditCurrent;
            foreach (BaseEdit ctl in new BaseEdit[] { txtName, tokTo, cboTaskCode, txtSubject, memNotes, tglResponse, spnDueDays, cboRepeat, cboWeekday, spnMonthDay, chkShared, chkActive })
                ctl.Properties.ReadOnly = !editable;
            btnSave.Enabled = editable;
            // Delete also needs a saved template (Id above 0); short-circuiting means _current is
            // read only when editable is true, which already requires it to be non-null.
            btnDelete.Enabled = editable && _current.Id > 0;
            btnUse.Enabled = _current != null;
            lciReadOnly.Visibility = editable ? DevExpress.XtraLayout.Utils.LayoutVisibility.Never : DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
        }

        private void ShowSchedule()
        {
            TaskRepeat repeat = (TaskRepeat)Math.Max(0, cboRepeat.SelectedIndex);
            lciWeekday.Visibility = repeat == TaskRepeat.Weekly ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            lciMonthDay.Visibility = repeat == TaskRepeat.Monthly ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            lciActive.Visibility = repeat == TaskRepeat.None ? DevExpress.XtraLayout.Utils.LayoutVisibility.Never : DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            if (repeat == TaskRepeat.None)
            {
                lblNext.Text = "Used by hand: pick it when you start a new task.";
                return;
            }
            TaskTemplate preview = FromEditor();
            if (!preview.Active)
            {
                lblNext.Text = "Paused: no tasks are created until it's switched back on.";
                return;
            }
            // A saved, active template whose repeat and day have not changed shows its stored next
            // run; any change to the schedule is previewed from the current time.
            bool sameSchedule = _current.Id > 0 && _current.Repeat == preview.Repeat
                && _current.RepeatDay == preview.RepeatDay && _current.Active && _current.NextRun.HasValue;
            DateTime? next = sameSchedule ? _current.NextRun : TaskRecurrence.NextRun(preview.Repeat, preview.RepeatDay, DateTime.Now);
            // Due text example: 0 days gives "the same day", 1 gives "the next day", 3 gives "3
            // days later".
            lblNext.Text = next.HasValue
                ? preview.RepeatText + ". Next task: " + next.Value.ToString("dddd d MMMM yyyy") + " at " + next.Value.ToString("t")
                  + ", due " + (preview.DueInDays == 0 ? "the same day" : preview.DueInDays == 1 ? "the next day" : preview.DueInDays.ToString() + " days later") + "."
                : preview.RepeatText + ".";
        }

        private void editor_Changed(object sender, EventArgs e)
        {
            if (_loading)
                return;
            _dirty = true;
            ShowSchedule();
        }

        private bool ConfirmDiscard()
        {
            // There is nothing to lose when the editor is clean or read only, since read-only
            // changes could never be saved; otherwise the user decides.
            return !_dirty || !CanEditCurrent
                || TaskUi.Confirm(this, "Discard the changes to \"" + (txtName.Text ?? "").Trim() + "\"?");
        }

        private void viewTemplates_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (_loading)
                return;
            // Refocusing the template already in the editor, for example after LoadTemplates
            // reselects it, must not prompt or reload it.
            if (!(viewTemplates.GetRow(e.FocusedRowHandle) is TaskTemplate t) || (_current != null && t.Id == _current.Id))
                return;
            if (!ConfirmDiscard())
            {
                _loading = true;
                try
                {
                    // Putting focus back on the previous row fires this handler again, so the flag
                    // mutes it.
                    viewTemplates.FocusedRowHandle = e.PrevFocusedRowHandle;
                }
                finally
                {
                    _loading = false;
                }
                return;
            }
            Edit(t);
        }

        private void btnNewTemplate_Click(object sender, EventArgs e)
        {
            if (ConfirmDiscard())
                Edit(NewTemplate());
            txtName.Focus();
        }

        /// <summary>Saves the editor's template; returns false when there is nothing legal
        /// to save or saving failed (a message is shown).</summary>
        private bool SaveCurrent()
        {
            if (!CanEditCurrent)
                return false;
            TaskTemplate t = FromEditor();
            if (t.Name.Length == 0)
            {
                TaskUi.Warn(this, "Give the template a name.");
                txtName.Focus();
                return false;
            }
            // Only recurring templates require a subject; a template used by hand may leave it
            // blank.
            if (t.Repeat != TaskRepeat.None && t.Subject.Length == 0)
            {
                TaskUi.Warn(this, "A recurring task needs a subject, so people can tell the tasks apart.");
                txtSubject.Focus();
                return false;
            }
            try
            {
                int id = _store.SaveTemplate(t, DateTime.Now);
                _dirty = false;
                // Draft is cleared so the Edit run by LoadTemplates shows the saved copy clean,
                // not as a changed draft.
                Draft = null;
                // Reloading from the store focuses the saved row by the Id the store returned,
                // including a newly assigned one.
                LoadTemplates(id);
                return true;
            }
            catch (Exception ex)
            {
                TaskUi.Error(this, "save the template", ex);
                return false;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveCurrent();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (_current == null || _current.Id == 0 || !CanEditCurrent)
                return;
            string scheduled = _current.Repeat == TaskRepeat.None ? "" : " Tasks it already created stay; no new ones will be made.";
            if (!TaskUi.Confirm(this, "Delete the template \"" + _current.Name + "\"?" + scheduled))
                return;
            try
            {
                _store.DeleteTemplate(_current.Id);
                _dirty = false;
                // _current is cleared before reloading so no stale Id is compared when the grid
                // refocuses; an emptied list then gets a blank template.
                _current = null;
                LoadTemplates(null);
                if (_templates.Count == 0)
                    Edit(NewTemplate());
            }
            catch (Exception ex)
            {
                TaskUi.Error(this, "delete the template", ex);
            }
        }

        private void btnUse_Click(object sender, EventArgs e)
        {
            if (_current == null)
                return;
            // Unsaved changes are saved first when the user may save them, and a failed save stops
            // here; read-only changes are ignored.
            if (_dirty && CanEditCurrent && !SaveCurrent())
                return;
            TaskTemplate template;
            // A saved template is taken from the loaded list, so it has the values the store
            // returned; an unsaved one comes from the editor as it stands.
            if (_current.Id > 0)
                template = _templates.FirstOrDefault(x => x.Id == _current.Id) ?? FromEditor();
            else
                template = FromEditor();

            if (PickMode)
            {
                Chosen = template;
                // Setting DialogResult to OK first means FormClosing skips the discard prompt.
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
                return;
            }
            try
            {
                var taskForm = new frmTaskN { iAction = 1, StartTemplate = template };
                // The task form opens without blocking, under this form's owner, so this window
                // stays open.
                taskForm.Show(Owner);
            }
            catch (Exception ex)
            {
                TaskUi.Error(this, "start the task", ex);
            }
        }

        private void viewTemplates_DoubleClick(object sender, EventArgs e)
        {
            // Only a double-click on a data row counts, not on headers or empty space;
            // PerformClick runs the same save and rights checks as the button.
            if (viewTemplates.CalcHitInfo(gridTemplates.PointToClient(System.Windows.Forms.Control.MousePosition)).InRow)
                btnUse.PerformClick();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void frmTaskTemplates_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Any close other than a pick asks about unsaved changes, and declining keeps the form
            // open.
            if (DialogResult != System.Windows.Forms.DialogResult.OK && !ConfirmDiscard())
                e.Cancel = true;
        }
    }
}
