/*
 * Polls the signed-in user's tasks and turns the results into DevExpress desktop alerts, then acts
 * on what the user clicks. Start resets the per-session state and runs CheckNow, which the timer
 * then repeats. CheckNow queries on a thread-pool thread and, back on the UI thread, passes the
 * rows to ShowNewTasks, ShowOverdue and, for supervisors, ShowEscalations. Each of these builds an
 * AlertTarget and hands it to Show, which stores it in the alert's Tag. The FormLoad handler reads
 * that tag to pick the buttons and hints, and the click handlers read it to open, mark read, reply
 * or snooze. The announcement and snooze fields are only touched on the UI thread; background
 * lambdas get the user as a local copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Design;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars.Alerter;
using PriteMex.Data;

namespace PriteMex
{
    //
    // Desktop alerts for new and overdue tasks.
    //
    public class TaskNotifier : Component
    {
        //
        // Alert.Tag (AlertInfo.Tag) carries what clicking an alert should open.
        //
        private enum AlertKind
        {
            NewTask,
            Overdue,
            Escalation
        }

        /// <summary>
        /// Holds what an alert is about: its kind, the task rows it lists and the folder the task
        /// list opens at when more than one row is listed. ShowNewTasks passes its own fresh list
        /// here, so Rows may be that same list object.
        /// </summary>
        private sealed class AlertTarget
        {
            public readonly AlertKind Kind;
            public readonly List<TaskRecord> Rows;
            public readonly TaskFolder Folder;

            public AlertTarget(AlertKind kind, List<TaskRecord> rows, TaskFolder folder)
            {
                Kind = kind;
                Rows = rows;
                Folder = folder;
            }
        }

        /// <summary>
        /// Up to this many new tasks get one alert each; with 4 or more, ShowNewTasks shows a
        /// single summary alert such as "4 new tasks".
        /// </summary>
        private const int MaxSingleAlerts = 3;

        private const string IconNew = "icon%20builder/actions_envelopeclose";
        private const string IconOverdue = "icon%20builder/security_warningcircled1";

        private const string BtnOpen = "open";
        private const string BtnRead = "read";
        private const string BtnReply = "reply";
        private const string BtnSnooze = "snooze";

        /// <summary>
        /// Parent of the alerts and of dialogs opened from them; set by Start and checked by
        /// IsDisposed and DialogOwner.
        /// </summary>
        private Form _owner;
        private string _user;
        /// <summary>
        /// Time of the last overdue alert actually shown, passed to OverdueWarningDue together with
        /// the snooze end to decide whether another is due.
        /// </summary>
        private DateTime? _lastOverdueWarning;
        private DateTime? _overdueSnoozedUntil;

        //
        // Escalation is the warning for late tasks of the whole team, shown only to
        // task supervisors.
        //
        private bool _isTaskSupervisor;
        private DateTime? _lastEscalation;
        private DateTime? _escalationSnoozedUntil;
        /// <summary>
        /// True while a check is in flight, so a timer tick or a second Start cannot run an
        /// overlapping query.
        /// </summary>
        private bool _checking;
        /// <summary>
        /// Lets SetButtonIcons load the button images once, however often Start is called.
        /// </summary>
        private bool _iconsSet;

        private IContainer components;
        private AlertControl alertControl;
        private AlertButton btnAlertOpen;
        private AlertButton btnAlertRead;
        private AlertButton btnAlertReply;
        private AlertButton btnAlertSnooze;
        private Timer timerCheck;

        private readonly TaskStore _store = new TaskStore();
        /// <summary>
        /// Ids already announced as new; NewToAnnounce is given this set, and ShowNewTasks adds to
        /// it.
        /// </summary>
        private readonly HashSet<int> _announced = new HashSet<int>();
        /// <summary>
        /// Task id to the time a new-task snooze ends, filled by Snooze and passed to
        /// ReleaseSnoozed on each check.
        /// </summary>
        private readonly Dictionary<int, DateTime> _snoozedUntil = new Dictionary<int, DateTime>();

        public TaskNotifier()
        {
            InitializeComponent();
        }

        public TaskNotifier(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        //
        // Begin polling. Owner is the parent form of the alerts. Queries run off the
        // UI thread.
        //
        public void Start(Form owner)
        {
            // Start clears every announcement and snooze record, so calling it again re-announces
            // all current tasks and lifts all snoozes.
            _owner = owner;
            _user = TaskUi.CurrentUser;
            _announced.Clear();
            _snoozedUntil.Clear();
            _lastOverdueWarning = null;
            _overdueSnoozedUntil = null;

            _isTaskSupervisor = TaskUi.IsTaskSupervisor;
            _lastEscalation = null;
            _escalationSnoozedUntil = null;

            SetButtonIcons();
            // The timer ticks every 300000 ms, so CheckNow is also called directly to check at
            // once rather than after the first interval.
            timerCheck.Start();
            CheckNow();
        }

        public void Stop()
        {
            // Only stops future ticks; a check already awaiting its query still completes and may
            // show alerts.
            timerCheck.Stop();
        }

        private void SetButtonIcons()
        {
            if (_iconsSet)
            {
                return;
            }

            _iconsSet = true;
            btnAlertOpen.ImageOptions.SvgImage = TaskUi.Icon("outlook%20inspired/open");
            btnAlertRead.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_checkcircled");
            btnAlertReply.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_comment");
            btnAlertSnooze.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_clock");
        }

        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so CheckNow starts there and its await
        /// resumes there.
        /// </summary>
        private void timerCheck_Tick(object sender, EventArgs e)
        {
            CheckNow();
        }

        //
        // Query on a thread-pool thread; decide and show back on the UI thread.
        // Recurring tasks are generated first, within the same off-UI-thread step.
        //
        public async void CheckNow()
        {
            // With no user set, every tick returns here and nothing is queried.
            if (_checking || string.IsNullOrEmpty(_user))
            {
                return;
            }

            _checking = true;
            try
            {
                string user = _user;

                // Decided on the UI thread before the query so the background step reads only
                // locals; when false, everyone stays null and ShowEscalations is skipped.
                bool escalate = _isTaskSupervisor
                    && TaskNotificationRules.EscalationDue(_lastEscalation, DateTime.Now, _escalationSnoozedUntil);
                List<TaskRecord> everyone = null;

                List<TaskRecord> rows = await Task.Run(() =>
                {
                    RunRecurringTasks();

                    if (escalate)
                    {
                        everyone = _store.GetAllActiveTasks();
                    }

                    return _store.GetActiveTasks(user);
                });

                // The owner form may have closed while the query ran; the results are dropped
                // instead of showing alerts on it.
                if (IsDisposed)
                {
                    return;
                }

                // Runs before ShowNewTasks and is given both the snooze map and the announced set,
                // so whatever it changes there already counts for this check's new-task alerts.
                TaskNotificationRules.ReleaseSnoozed(_snoozedUntil, _announced, DateTime.Now);

                ShowNewTasks(rows);
                ShowOverdue(rows);
                if (everyone != null)
                {
                    ShowEscalations(everyone);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("PriteMex notification check failed: " + ex.Message);
            }
            finally
            {
                _checking = false;
            }
        }

        private bool IsDisposed
        {
            // True when the alert control is gone or the owner form has been disposed.
            get { return alertControl == null || (_owner != null && _owner.IsDisposed); }
        }

        private void ShowNewTasks(List<TaskRecord> rows)
        {
            // Example: three fresh rows give three separate alerts captioned "New task from" and
            // the normalized sender; five give one alert captioned "5 new tasks".
            List<TaskRecord> fresh = TaskNotificationRules.NewToAnnounce(rows, _user, _announced);
            if (fresh.Count == 0)
            {
                return;
            }

            // Marked announced even if the alert cannot be shown - otherwise a
            // failed show would re-announce on every poll.
            foreach (TaskRecord row in fresh)
            {
                _announced.Add(row.IdKey);
            }

            if (fresh.Count <= MaxSingleAlerts)
            {
                foreach (TaskRecord row in fresh)
                {
                    string caption = "New task from " + TaskNames.Normalize(row.SenderName);
                    Show(caption, TaskNotificationRules.Line(row, _user, true), IconNew,
                        new AlertTarget(AlertKind.NewTask, new List<TaskRecord> { row }, TaskFolder.New));
                }
                return;
            }

            Show(fresh.Count + " new tasks", TaskNotificationRules.Lines(fresh, _user, false, 3), IconNew,
                new AlertTarget(AlertKind.NewTask, fresh, TaskFolder.New));
        }

        private void ShowOverdue(List<TaskRecord> rows)
        {
            DateTime now = DateTime.Now;
            // Nothing is read or shown unless OverdueWarningDue allows it for the last warning
            // time, now and the snooze end.
            if (!TaskNotificationRules.OverdueWarningDue(_lastOverdueWarning, now, _overdueSnoozedUntil))
            {
                return;
            }

            // Only the date part of now is passed, so the overdue test compares calendar days.
            List<TaskRecord> overdue = TaskNotificationRules.OverdueAwaitingUser(rows, _user, now.Date);
            if (overdue.Count == 0)
            {
                return;
            }

            // Set only when there is something to show, so an empty check leaves the next one free
            // to warn.
            _lastOverdueWarning = now;

            // Example: 1 row gives "Overdue task", 2 rows give "2 overdue tasks".
            string caption = overdue.Count == 1 ? "Overdue task" : overdue.Count + " overdue tasks";
            string body = "Waiting on your reply:\r\n"
                + TaskNotificationRules.Lines(overdue, _user, true, 3);

            Show(caption, body, IconOverdue, new AlertTarget(AlertKind.Overdue, overdue, TaskFolder.MyTurn));
        }

        //
        // Runs on a thread-pool thread with the query that follows. A failure here
        // must not stop the overdue or new-task alerts.
        //
        private void RunRecurringTasks()
        {
            try
            {
                // Runs before GetActiveTasks in the same background step, so tasks it creates can
                // already appear in this check's results.
                _store.RunDueTemplates(DateTime.Now);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("PriteMex recurring tasks failed: " + ex.Message);
            }
        }

        private void ShowEscalations(List<TaskRecord> everyone)
        {
            DateTime now = DateTime.Now;
            // Each Escalation pairs a task row with its lateness data; only the rows are kept in
            // the alert's target.
            List<TaskNotificationRules.Escalation> late = TaskNotificationRules.Escalations(everyone, now);

            // Noted even when nothing is late, and even when the alert cannot be
            // shown - otherwise an empty stretch (or a failed show) would re-run on
            // every poll.
            _lastEscalation = now;

            if (late.Count == 0)
            {
                return;
            }

            string caption = late.Count == 1 ? "1 task is running late" : late.Count + " tasks are running late";
            // The body begins with "3+ days past their target date:".
            string body = TaskNotificationRules.EscalateAfterDaysLate + "+ days past their target date:\r\n"
                + TaskNotificationRules.EscalationLines(late, 3);

            Show(caption, body, IconOverdue, new AlertTarget(
                AlertKind.Escalation, late.Select(e => e.Row).ToList(), TaskFolder.MyTurn));
        }

        private void Show(string caption, string text, string icon, AlertTarget target)
        {
            // The target rides in Tag so FormLoad and the click handlers can tell what this alert
            // is about.
            var info = new AlertInfo(caption, text) { Tag = target };

            //
            // Rendered at 2x. A null image just leaves the alert without one.
            //
            SvgImage svg = TaskUi.Icon(icon);
            if (svg != null)
            {
                info.Image = SvgBitmap.Create(svg).Render(null, 2, DefaultBoolean.Default, DefaultBoolean.Default);
            }

            // Shows the alert with _owner as its parent.
            alertControl.Show(_owner, info);
        }

        //
        // The buttons are defined once, on the control; each alert then shows only
        // what makes sense for it - read only for new tasks, and quick reply only
        // when there is exactly one task.
        //
        private void alertControl_FormLoad(object sender, AlertFormLoadEventArgs e)
        {
            // Alerts without an AlertTarget keep the buttons and hints set in InitializeComponent.
            var target = e.AlertForm?.AlertInfo?.Tag as AlertTarget;
            if (target == null)
            {
                return;
            }

            foreach (AlertButton button in e.Buttons)
            {
                switch (button.Name)
                {
                    case BtnRead:
                        button.Visible = target.Kind == AlertKind.NewTask;
                        button.Hint = target.Rows.Count == 1 ? "Mark as read" : "Mark all as read";
                        break;

                    case BtnReply:
                        // Example: an escalation with one row still hides reply; an overdue alert
                        // with one row shows it, and QuickReply then uses that row.
                        button.Visible = target.Rows.Count == 1 && target.Kind != AlertKind.Escalation;
                        break;

                    case BtnSnooze:
                        // Matches Snooze: new tasks are snoozed per row by NewTaskSnooze, while
                        // the other kinds get OverdueSnoozeEnd.
                        button.Hint = (target.Kind == AlertKind.NewTask)
                            ? "Remind me in 1 hour"
                            : "Remind me tomorrow";
                        break;

                    case BtnOpen:
                        button.Hint = target.Kind == AlertKind.Escalation ? "Open the team workload"
                            : target.Rows.Count == 1 ? "Open the task" : "Open the task list";
                        break;
                }
            }
        }

        private void alertControl_AlertClick(object sender, AlertClickEventArgs e)
        {
            Open(e.Info?.Tag as AlertTarget);
        }

        private async void alertControl_ButtonClick(object sender, AlertButtonClickEventArgs e)
        {
            // Each case closes the alert form before acting, so the alert does not stay on screen
            // while a form, dialog or background write runs.
            var target = e.Info?.Tag as AlertTarget;
            if (target == null)
            {
                return;
            }

            try
            {
                switch (e.ButtonName)
                {
                    case BtnOpen:
                        e.AlertForm?.Close();
                        Open(target);
                        break;

                    case BtnRead:
                    {
                        e.AlertForm?.Close();
                        string user = _user;
                        // Marks every listed row off the UI thread; the user is copied to a local
                        // first, and a failure comes back through the await to the catch below.
                        await Task.Run(() =>
                        {
                            foreach (TaskRecord row in target.Rows)
                            {
                                _store.MarkRead(row, user);
                            }
                        });
                        break;
                    }

                    case BtnReply:
                        e.AlertForm?.Close();
                        QuickReply(target.Rows[0]);
                        break;

                    case BtnSnooze:
                        e.AlertForm?.Close();
                        Snooze(target, DateTime.Now);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Also catches errors from QuickReply, including a failed ReplyToAll.
                TaskUi.Error(DialogOwner, "do that", ex);
            }
        }

        private void Snooze(AlertTarget target, DateTime now)
        {
            if (target.Kind == AlertKind.NewTask)
            {
                foreach (TaskRecord row in target.Rows)
                {
                    // Overwrites any earlier snooze for the same task rather than extending it.
                    _snoozedUntil[row.IdKey] = now + TaskNotificationRules.NewTaskSnooze;
                }
            }
            else if (target.Kind == AlertKind.Escalation)
            {
                //
                // Its own field: snoozing this warning must not quieten the daily
                // overdue one.
                //
                _escalationSnoozedUntil = TaskNotificationRules.OverdueSnoozeEnd(now);
            }
            else
            {
                // Overdue alerts reach this branch, since AlertKind has only three values.
                _overdueSnoozedUntil = TaskNotificationRules.OverdueSnoozeEnd(now);
            }
        }

        //
        // Dashboard for an escalation alert; a single task opens its own form, and
        // anything else the task list at the alert's folder.
        //
        private void Open(AlertTarget target)
        {
            if (target == null)
            {
                return;
            }

            try
            {
                if (target.Kind == AlertKind.Escalation)
                {
                    new frmTaskDashboard().Show();
                }
                else if (target.Rows.Count == 1)
                {
                    // Rows.Count == 1 opens that task's own form with its IdKey and iAction = 2.
                    new frmTaskN { iAction = 2, iIdKey = target.Rows[0].IdKey }.Show();
                }
                else
                {
                    // Several rows open the main list at the target's folder: New for new-task
                    // alerts, MyTurn for overdue ones.
                    new frmTasksMain { StartFolder = target.Folder }.Show();
                }
            }
            catch (Exception ex)
            {
                TaskUi.Error(DialogOwner, "open the task", ex);
            }
        }

        //
        // Quick reply: fetches the task and its thread first. When the user may not
        // reply here, the task is opened instead.
        //
        private void QuickReply(TaskRecord listed)
        {
            // Reloads the task by id instead of trusting the listed row; if it no longer loads,
            // nothing happens.
            TaskRecord fresh = _store.GetTask(listed.IdKey);
            if (fresh == null)
            {
                return;
            }

            // The check depends on the side: the sender must pass CanManageConversation on the
            // whole conversation, anyone else must pass CanReplyToAll on the task.
            bool senderSide = TaskNames.Same(fresh.SenderName, _user);

            if (!(senderSide
                ? TaskRules.CanManageConversation(_store.GetConversation(fresh), _user)
                : TaskRules.CanReplyToAll(fresh, _user)))
            {
                // Wrapping the task in a one-row NewTask target makes Open show its own form, not
                // the dashboard or list.
                Open(new AlertTarget(AlertKind.NewTask, new List<TaskRecord> { fresh }, TaskFolder.MyTurn));
                return;
            }

            using (var dlg = new frmQuickReply())
            {
                dlg.SetTask(TaskNotificationRules.Line(fresh, _user, true), _store.GetThread(fresh));
                if (dlg.ShowDialog(DialogOwner) != DialogResult.OK)
                {
                    return;
                }

                string text = dlg.ReplyText;

                // The reply is sent before the notes are written; a send failure skips the notes
                // entirely and reaches the catch in the button handler.
                _store.ReplyToAll(fresh, _user, text);

                try
                {
                    // A failure here is reported on its own, after the reply has gone out.
                    CustomerNotesLog.Add(fresh, _user, text);
                }
                catch (Exception exNotes)
                {
                    TaskUi.Error(DialogOwner, "add the reply to the customer's notes (the reply was sent)", exNotes);
                }
            }
        }

        //
        // Parent for alert-launched dialogs: null when the owner form is gone or
        // hidden.
        //
        private IWin32Window DialogOwner
        {
            get
            {
                return (_owner == null || _owner.IsDisposed || !_owner.Visible) ? null : _owner;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes the alert control and the timer, since both were
            // created with that container.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Buttons are matched by Name in FormLoad and ButtonClick, so each Name must stay equal to
        /// its Btn constant.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            alertControl = new AlertControl(components);
            btnAlertOpen = new AlertButton();
            btnAlertRead = new AlertButton();
            btnAlertReply = new AlertButton();
            btnAlertSnooze = new AlertButton();
            timerCheck = new Timer(components);
            //
            // alertControl
            //
            alertControl.AutoFormDelay = 15000;
            alertControl.AutoHeight = true;
            alertControl.Buttons.Add(btnAlertOpen);
            alertControl.Buttons.Add(btnAlertRead);
            alertControl.Buttons.Add(btnAlertReply);
            alertControl.Buttons.Add(btnAlertSnooze);
            alertControl.FormLocation = AlertFormLocation.BottomRight;
            alertControl.FormMaxCount = 4;
            alertControl.ShowToolTips = true;
            alertControl.AlertClick += new AlertClickEventHandler(alertControl_AlertClick);
            alertControl.ButtonClick += new AlertButtonClickEventHandler(alertControl_ButtonClick);
            alertControl.FormLoad += new AlertFormLoadEventHandler(alertControl_FormLoad);
            //
            // btnAlertOpen
            //
            btnAlertOpen.Hint = "Open";
            btnAlertOpen.ImageOptions.SvgImageSize = new Size(16, 16);
            btnAlertOpen.Name = BtnOpen;
            //
            // btnAlertRead
            //
            btnAlertRead.Hint = "Mark as read";
            btnAlertRead.ImageOptions.SvgImageSize = new Size(16, 16);
            btnAlertRead.Name = BtnRead;
            //
            // btnAlertReply
            //
            btnAlertReply.Hint = "Reply";
            btnAlertReply.ImageOptions.SvgImageSize = new Size(16, 16);
            btnAlertReply.Name = BtnReply;
            //
            // btnAlertSnooze
            //
            btnAlertSnooze.Hint = "Remind me later";
            btnAlertSnooze.ImageOptions.SvgImageSize = new Size(16, 16);
            btnAlertSnooze.Name = BtnSnooze;
            //
            // timerCheck
            //
            timerCheck.Interval = 300000;
            timerCheck.Tick += new EventHandler(timerCheck_Tick);
        }
    }
}
