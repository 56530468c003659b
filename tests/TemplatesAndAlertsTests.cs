/*
 * Exercises the template window and the task notifier against a shared database. Template tests
 * build templates through the store or the form, drive the grid by focusing rows via their Id, and
 * check both the stored values and the form's editor states. Alert tests start a TaskNotifier on a
 * task manager window and wait for the AlertForm captions it shows. They then click the alert's
 * buttons or text and check the store and the windows that open. Each alert test uses a newly
 * generated recipient, and templates are removed in finally blocks so a failed test leaves none
 * behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout.Utils;
using PriteMex.Data;
using Xunit;

namespace PriteMex.Tests
{
    /// <summary>
    /// Templates, repeating tasks, desktop alerts and quick reply through frmTaskTemplates and
    /// TaskNotifier as the start joins them. The database is shared: every test makes its own templates and tasks (a
    /// Guid-based name, and for the alerts a recipient of its own, so the alerts list only its tasks) and deletes its
    /// templates in a finally, so no due template is left for another notifier to run.
    /// </summary>
    public class TemplatesAndAlertsTests
    {
        /// <summary>
        /// A fresh store per test instance.
        /// </summary>
        private readonly TaskStore _store = new TaskStore();

        /// <summary>
        /// Gives "ta-" plus 12 hex digits, so names differ from those in the task window tests.
        /// </summary>
        private static string Tag() { return "ta-" + Guid.NewGuid().ToString("N").Substring(0, 12); }

        /// <summary>A recipient nobody else sends to, so the notifier's lists hold only this test's tasks.</summary>
        private static string NewUser() { return "TA" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant(); }

        /// <summary>
        /// targetInDays may be negative, which yields a task that is already overdue.
        /// </summary>
        private int Send(string sender, string recipient, string subject, int targetInDays)
        {
            // The collection initializer adds to the Recipients list that NewTask already holds.
            return _store.CreateTask(new NewTask
            {
                Sender = sender, Recipients = { recipient }, Subject = subject, Priority = "Follow up",
                TargetDate = DateTime.Today.AddDays(targetInDays), Notes = "Notes"
            });
        }

        private TaskTemplate Template(string name, string owner, bool shared = false)
        {
            // Recipients, code and repeat are fixed values. Tests here only use the name, owner
            // and sharing.
            var t = new TaskTemplate { Name = name, Owner = owner, Shared = shared, Recipients = "U:CARL", TaskCode = "Quote",
                Subject = name, Active = true, Repeat = TaskRepeat.None };
            // The returned object's Id is what later steps use to focus and delete it.
            _store.SaveTemplate(t, DateTime.Now);
            return t;
        }

        private static void Focus(frmTaskTemplates form, int templateId)
        {
            var view = Ui.Get<GridView>(form, "viewTemplates");
            // Moving focus is what triggers the form's unsaved-changes question, as the switching
            // test relies on.
            view.FocusedRowHandle = view.LocateByValue("Id", templateId);
        }

        /// <summary>The task manager window with the notifier started on it, as the start does.</summary>
        private static frmTasksMain StartAlerts(TaskNotifier notifier)
        {
            frmTasksMain main = Ui.Open(new frmTasksMain());
            // Started only after the window is open, since the notifier is attached to it.
            notifier.Start(main);
            return main;
        }

        private static AlertForm Alert(string caption)
        {
            AlertForm alert = null;
            // The assignment inside the predicate keeps the match once it appears. On failure, the
            // message lists every caption that was shown.
            Assert.True(Ui.WaitFor(() => (alert = Ui.Forms<AlertForm>().FirstOrDefault(a => a.Visible && a.AlertInfo.Caption == caption)) != null),
                "no alert \"" + caption + "\"; shown: " + string.Join(" | ", Ui.Forms<AlertForm>().Select(a => a.AlertInfo.Caption)));
            return alert;
        }

        /// <summary>Clicks the alert's button labelled with that hint.</summary>
        private static void Click(AlertForm alert, string hint)
        {
            // The alert's buttons carry their hint as text, and exactly one must match.
            Ui.All(alert).OfType<Button>().Single(b => b.Text == hint).PerformClick();
        }

        /// <summary>Clicks the alert's text, as a user clicks the alert itself.</summary>
        private static void ClickText(AlertForm alert)
        {
            Label text = Ui.All(alert).OfType<Label>().Single(l => l.Text == alert.AlertInfo.Text);
            // Raises OnClick on the label that holds the alert text, the same path a mouse click
            // on the alert takes.
            Ui.Raise(text, "OnClick", EventArgs.Empty);
        }

        // ------------------------------------------------------------------ keep templates

        [Fact]
        public void Templates_NewWeeklySharedTemplateIsSavedWithItsNextRun_PickedByAnotherUser_ThenDeleted()
        {
            string name = Tag();
            // Starts at midnight today and advances a day at a time until the day is a Wednesday
            // whose 07:00 is still ahead. For example, at 09:00 on a Wednesday, today's 07:00 has
            // passed, so the next Wednesday is chosen.
            DateTime next = DateTime.Today;
            while (next.DayOfWeek != DayOfWeek.Wednesday || next.AddHours(7) <= DateTime.Now) next = next.AddDays(1);
            // The run time is 07:00 on the chosen day.
            next = next.AddHours(7);
            try
            {
                Ui.Run(() =>
                {
                    Ui.SignIn("ANNA");
                    frmTaskTemplates form = Ui.Open(new frmTaskTemplates());
                    Ui.Get<SimpleButton>(form, "btnNewTemplate").PerformClick();
                    Ui.Get<TextEdit>(form, "txtName").Text = name;
                    // The token editor also accepts the ";"-joined text form that templates store.
                    Ui.Get<TokenEdit>(form, "tokTo").EditValue = "U:BEN;G:Workshop";
                    Ui.Get<ComboBoxEdit>(form, "cboTaskCode").EditValue = "Quote";
                    Ui.Get<TextEdit>(form, "txtSubject").Text = name + " subject";
                    Ui.Get<SpinEdit>(form, "spnDueDays").Value = 2;
                    Ui.Get<ComboBoxEdit>(form, "cboRepeat").SelectedIndex = 3;     // every week
                    Ui.Get<ComboBoxEdit>(form, "cboWeekday").SelectedIndex = 2;    // on Wednesday
                    Ui.Get<CheckEdit>(form, "chkShared").Checked = true;
                    // The preview text uses the long date and short time of the current culture,
                    // followed by the due offset from the spin editor.
                    Assert.Equal("Every Wednesday. Next task: " + next.ToString("dddd d MMMM yyyy") + " at " + next.ToString("t")
                        + ", due 2 days later.", Ui.Get<LabelControl>(form, "lblNext").Text);

                    Ui.Get<SimpleButton>(form, "btnSave").PerformClick();
                    TaskTemplate saved = _store.GetTemplates("ANNA").Single(t => t.Name == name);
                    // The combo index 2 is stored as RepeatDay 3. Active is saved as true, and
                    // NextRun equals the computed Wednesday at 07:00.
                    Assert.Equal(new object[] { "ANNA", "U:BEN;G:Workshop", "Quote", name + " subject", 2, TaskRepeat.Weekly, 3, true, true, next },
                        new object[] { saved.Owner, saved.Recipients, saved.TaskCode, saved.Subject, saved.DueInDays, saved.Repeat, saved.RepeatDay, saved.Shared, saved.Active, saved.NextRun });
                    // After saving, the grid keeps focus on the saved row.
                    Assert.Equal(saved.Id, ((TaskTemplate)Ui.Get<GridView>(form, "viewTemplates").GetFocusedRow()).Id);
                    Assert.Equal("Made by ANNA", Ui.Get<LabelControl>(form, "lblOwner").Text);

                    // Shared: BEN picks it in the task window's picker.
                    Ui.SignIn("BEN");
                    // PickMode shows the window as a picker for the task window's From template.
                    frmTaskTemplates picker = Ui.Open(new frmTaskTemplates { PickMode = true });
                    Focus(picker, saved.Id);
                    Ui.Get<SimpleButton>(picker, "btnUse").PerformClick();
                    Assert.Equal(DialogResult.OK, picker.DialogResult);
                    Assert.Equal(saved.Id, picker.Chosen.Id);
                    // Use ends the picker with OK and the chosen template, and hides it.
                    Assert.False(picker.Visible);

                    // Deleting asks first, so Yes is queued before the click.
                    Ui.Answer(DialogResult.Yes);
                    Ui.Get<SimpleButton>(form, "btnDelete").PerformClick();
                    Assert.StartsWith("Delete the template \"" + name + "\"?", Ui.Messages.Single());
                    Assert.Null(_store.GetTemplate(saved.Id));
                    // LocateByValue returns int.MinValue, the grid's invalid row handle, once the
                    // row is gone.
                    Assert.Equal(int.MinValue, Ui.Get<GridView>(form, "viewTemplates").LocateByValue("Id", saved.Id));
                });
            }
            finally
            {
                // Deletes by name so nothing is left behind, even if the test failed before its
                // own delete.
                foreach (TaskTemplate t in _store.GetTemplates("ANNA").Where(t => t.Name == name)) _store.DeleteTemplate(t.Id);
            }
        }

        [Fact]
        public void Templates_UnsavedEditsAskBeforeSwitchingRowsOrClosing_NoKeepsThem()
        {
            string name = Tag();
            TaskTemplate a = Template(name + " a", "ANNA"), b = Template(name + " b", "ANNA");
            try
            {
                Ui.Run(() =>
                {
                    Ui.SignIn("ANNA");
                    frmTaskTemplates form = Ui.Open(new frmTaskTemplates());
                    var view = Ui.Get<GridView>(form, "viewTemplates");
                    var txtName = Ui.Get<TextEdit>(form, "txtName");
                    Focus(form, a.Id);
                    txtName.Text = name + " changed";

                    // No to discarding: the focus change is refused and the edit stays in the box.
                    Ui.Answer(DialogResult.No);
                    Focus(form, b.Id);
                    Assert.Equal(a.Id, ((TaskTemplate)view.GetFocusedRow()).Id);
                    Assert.Equal(name + " changed", txtName.Text);

                    Ui.Answer(DialogResult.No);
                    // No again, so the close is cancelled. Ui.Pump lets pending messages run
                    // before the check.
                    form.Close();
                    Ui.Pump();
                    Assert.True(form.Visible && !form.IsDisposed);
                    Assert.Equal(name + " changed", txtName.Text);

                    // Yes drops the edit and loads the other template.
                    Ui.Answer(DialogResult.Yes);
                    Focus(form, b.Id);
                    Assert.Equal(name + " b", txtName.Text);
                    // All three questions quote the edited name, while the store still holds the
                    // original name.
                    Assert.Equal(Enumerable.Repeat("Discard the changes to \"" + name + " changed\"?", 3), Ui.Messages);
                    Assert.Equal(name + " a", _store.GetTemplate(a.Id).Name);
                });
            }
            finally
            {
                _store.DeleteTemplate(a.Id);
                _store.DeleteTemplate(b.Id);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Templates_SomeoneElsesIsReadOnly_UnlessATaskSupervisor(bool supervisor)
        {
            string name = Tag();
            // Owned by another user and shared, so it appears in this user's list.
            TaskTemplate bens = Template(name, "BEN", shared: true);
            try
            {
                Ui.Run(() =>
                {
                    // The second argument signs in with or without task-supervisor rights.
                    Ui.SignIn("ANNA", supervisor);
                    frmTaskTemplates form = Ui.Open(new frmTaskTemplates());
                    Focus(form, bens.Id);
                    var txtName = Ui.Get<TextEdit>(form, "txtName");
                    Assert.Equal(name, txtName.Text);
                    Assert.Equal(!supervisor, txtName.Properties.ReadOnly);
                    Assert.Equal(!supervisor, Ui.Get<ComboBoxEdit>(form, "cboRepeat").Properties.ReadOnly);
                    Assert.Equal(supervisor, Ui.Get<SimpleButton>(form, "btnSave").Enabled);
                    Assert.Equal(supervisor, Ui.Get<SimpleButton>(form, "btnDelete").Enabled);
                    Assert.True(Ui.Get<SimpleButton>(form, "btnUse").Enabled);
                    // The read-only notice is shown only to non-supervisors.
                    Assert.Equal(supervisor ? LayoutVisibility.Never : LayoutVisibility.Always,
                        Ui.Get<DevExpress.XtraLayout.LayoutControlItem>(form, "lciReadOnly").Visibility);
                    if (supervisor)
                    {
                        txtName.Text = name + " renamed";
                        Ui.Get<SimpleButton>(form, "btnSave").PerformClick();
                        TaskTemplate stored = _store.GetTemplate(bens.Id);
                        // A supervisor's save changes the name but keeps the original owner.
                        Assert.Equal(new[] { name + " renamed", "BEN" }, new[] { stored.Name, stored.Owner });
                    }
                });
            }
            finally
            {
                _store.DeleteTemplate(bens.Id);
            }
        }

        // ------------------------------------------------------------------ repeating tasks

        [Fact]
        public void RepeatingTasks_TheNotifiersCheckSendsADueTemplateToItsPeopleAndGroup_DatedByItsPlannedDay()
        {
            string name = Tag();
            var t = new TaskTemplate { Name = name, Owner = "ADMIN", Recipients = "U:ANNA;G:Workshop", TaskCode = "Follow up",
                Subject = name, Notes = "Weekly count", ResponseRequired = true, DueInDays = 1, Repeat = TaskRepeat.Daily };
            // Planned three days ago, so its next run (the day after, at 07:00) is long due; it is paused until the
            // notifier starts, so no other notifier on the shared database runs it first.
            DateTime saved = DateTime.Today.AddDays(-3).AddHours(8), planned = DateTime.Today.AddDays(-2);
            // First saved inactive.
            _store.SaveTemplate(t, saved);
            try
            {
                Ui.Run(() =>
                {
                    Ui.SignIn("CARL");
                    using (var notifier = new TaskNotifier())
                    {
                        frmTasksMain main = Ui.Open(new frmTasksMain());
                        t.Active = true;
                        // Saved again with the same saved time, so NextRun is computed from it and
                        // is already in the past.
                        _store.SaveTemplate(t, saved);
                        Assert.Equal(planned.AddHours(7), _store.GetTemplate(t.Id).NextRun);
                        notifier.Start(main);
                        // The check has run once NextRun moves past the current time.
                        Assert.True(Ui.WaitFor(() => _store.GetTemplate(t.Id).NextRun > DateTime.Now));
                    }
                });

                List<TaskRecord> rows = _store.GetActiveTasks("ADMIN").Where(r => r.Subject == name).OrderBy(r => r.RecName).ToList();
                // One named user plus the group's members gives three rows.
                Assert.Equal(new[] { "ANNA", "BEN", "CARL" }, rows.Select(r => r.RecName));
                // The target date is the planned day plus DueInDays (planned + 1), not today + 1.
                // All rows share one conversation.
                Assert.All(rows, r => Assert.Equal(new object[] { "ADMIN", "Follow up", planned.AddDays(1), rows[0].ConversationId },
                    new object[] { r.SenderName, r.Priority, r.TargetDate, r.ConversationId }));
                TaskTemplate after = _store.GetTemplate(t.Id);
                Assert.Equal(TimeSpan.FromHours(7), after.NextRun.Value.TimeOfDay);
                // The next run stays at 07:00, no more than a day ahead, and LastRun is recorded.
                Assert.True(after.NextRun <= DateTime.Now.AddDays(1) && after.LastRun.HasValue);
            }
            finally
            {
                _store.DeleteTemplate(t.Id);
            }
        }

        // ------------------------------------------------------------------ desktop alerts

        [Fact]
        public void Alerts_NewAndOverdueTasksAlert_ReadOpenAndListWork_EscalationsOnlyForATaskSupervisor()
        {
            string user = NewUser(), subject = Tag();
            // One task due in five days, and two overdue by five and four days.
            int fresh = Send("ANNA", user, subject + " a", 5);
            int late = Send("BEN", user, subject + " b", -5);
            int seen = Send("CARL", user, subject + " c", -4);
            _store.MarkRead(_store.GetTask(seen), user);     // read, so it waits on a reply but is not new
            Ui.Run(() =>
            {
                Ui.SignIn(user);
                using (var notifier = new TaskNotifier())
                {
                    frmTasksMain main = StartAlerts(notifier);
                    // The two unread tasks each raise a new-task alert. Both overdue tasks, read
                    // or not, are counted in one overdue alert.
                    AlertForm anna = Alert("New task from ANNA"), ben = Alert("New task from BEN"), overdue = Alert("2 overdue tasks");
                    Assert.StartsWith(subject + " a · from ANNA · due ", anna.AlertInfo.Text);
                    Assert.Contains(subject + " b · from BEN", overdue.AlertInfo.Text);
                    Assert.Contains(subject + " c · from CARL", overdue.AlertInfo.Text);
                    // No escalation alert appears without supervisor rights.
                    Assert.DoesNotContain(Ui.Forms<AlertForm>(), a => a.AlertInfo.Caption.EndsWith("running late"));

                    Click(anna, "Mark as read");
                    // Mark as read updates the store and hides the alert.
                    Assert.True(Ui.WaitFor(() => !_store.GetTask(fresh).New), "not read");
                    Assert.False(anna.Visible);
                    Click(ben, "Open the task");
                    Assert.Contains(Ui.Forms<frmTaskN>(), f => f.iIdKey == late);
                    // Clicking the overdue alert's text opens a task list window, and the newest
                    // one is checked.
                    ClickText(overdue);
                    frmTasksMain list = Ui.Forms<frmTasksMain>().Last();
                    Assert.Equal(TaskFolder.MyTurn, Ui.Get<TaskFolder>(list, "_folder"));

                    // Signed in as a task supervisor, the check also warns about the team's late tasks.
                    Ui.SignIn(user, supervisor: true);
                    // Started again on the same window after the sign-in changed, so the check
                    // runs with supervisor rights.
                    notifier.Start(main);
                    AlertForm escalation = null;
                    Assert.True(Ui.WaitFor(() => (escalation = Ui.Forms<AlertForm>().FirstOrDefault(a => a.AlertInfo.Caption.EndsWith("running late"))) != null), "no escalation");
                    // The escalation alert's button opens the team dashboard.
                    Click(escalation, "Open the team workload");
                    Assert.Single(Ui.Forms<frmTaskDashboard>());
                }
            });
        }

        // ------------------------------------------------------------------ quick reply from an alert

        [Fact]
        public void QuickReply_FromTheAlert_ShowsTheTaskAndThread_CtrlEnterRepliesToAll()
        {
            string user = NewUser(), subject = Tag();
            int link = Send("ANNA", user, subject, 3);
            // Seeds the thread, so the quick reply window has a conversation to show.
            _store.ReplyToAll(_store.GetTask(link), "ANNA", "First things first");
            Ui.Run(() =>
            {
                Ui.SignIn(user);
                using (var notifier = new TaskNotifier())
                {
                    StartAlerts(notifier);
                    AlertForm alert = Alert("New task from ANNA");
                    string shown = null;
                    Ui.OnDialog<frmQuickReply>(f =>
                    {
                        shown = Ui.Get<LabelControl>(f, "lblTask").Text + "\n" + Ui.Get<MemoEdit>(f, "memThread").Text;
                        var reply = Ui.Get<MemoEdit>(f, "memReply");
                        // Padded with spaces and a line break; the stored reply must come out
                        // trimmed.
                        reply.Text = "  On it today \r\n";
                        // Ctrl+Enter sends the reply as Reply to all.
                        Ui.Press(reply, Keys.Control | Keys.Return);
                    });
                    Click(alert, "Reply");
                    // The task label reads "subject · from sender · due …", with the thread
                    // beneath it.
                    Assert.StartsWith(subject + " · from ANNA · due ", shown);
                    Assert.Contains("ANNA : First things first", shown);
                    // Sending closes the quick reply window.
                    Assert.Empty(Ui.Forms<frmQuickReply>());
                }
            });
            // Lines are newest first, and each carries a prefix ahead of "user : text".
            string[] thread = _store.GetThread(_store.GetTask(link)).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.EndsWith(": " + user + " : On it today", thread[0]);
            Assert.EndsWith(": ANNA : First things first", thread[1]);
        }

        [Fact]
        public void QuickReply_AnEmptyReplyIsRefused_EscapeCancelsAndWritesNothing()
        {
            string user = NewUser(), subject = Tag();
            int link = Send("BEN", user, subject, 3);
            // Captured before the alert, to show later that nothing was appended.
            string before = _store.GetThread(_store.GetTask(link));
            bool stayedOpen = false;
            Ui.Run(() =>
            {
                Ui.SignIn(user);
                using (var notifier = new TaskNotifier())
                {
                    StartAlerts(notifier);
                    AlertForm alert = Alert("New task from BEN");
                    // Posted, so the warning it opens is answered outside the handler.
                    Ui.OnDialog<frmQuickReply>(f => f.BeginInvoke((Action)(() =>
                    {
                        // Whitespace only, which counts as empty.
                        Ui.Get<MemoEdit>(f, "memReply").Text = " \r\n ";
                        // OK answers the "Write your reply first." warning.
                        Ui.Answer(DialogResult.OK);
                        Ui.Get<SimpleButton>(f, "btnSend").PerformClick();
                        // After the refusal the window stays visible with no result and no reply
                        // text.
                        stayedOpen = f.Visible && f.DialogResult == DialogResult.None && f.ReplyText == null;
                        // Calls the protected Form.ProcessDialogKey with Escape, as a key press
                        // would, to cancel.
                        typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { Keys.Escape });
                    })));
                    Click(alert, "Reply");
                    Assert.Equal(new[] { "Write your reply first." }, Ui.Messages);
                    Assert.True(stayedOpen);
                    Assert.Empty(Ui.Forms<frmQuickReply>());
                }
            });
            // Refusing and cancelling leave the thread unchanged.
            Assert.Equal(before, _store.GetThread(_store.GetTask(link)));
            // Opening a quick reply does not mark the task as read.
            Assert.Equal(TaskState.Unread, TaskRules.StateFor(_store.GetTask(link), user));
        }
    }
}
