/*
 * Drives the task screens end to end against a task database that other tests also write to. Each
 * test seeds tasks through TaskStore, opens the forms, works their controls by name, and then
 * checks both what the screens show and what the store holds once the UI part has ended. Counts
 * are checked either against a baseline read first or only over rows tied to the test's own users,
 * tags and party. The private helpers build that data, make drop and double-click input, and read
 * numbers back from the dashboard's labels and trend chart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using PriteMex.Data;
using Xunit;

namespace PriteMex.Tests
{
    /// <summary>
    /// The team workload, a party's tasks and attachments through frmTaskDashboard, ctrlPartyTasks
    /// and ctrlTaskAttachments as the start joins them. The database is shared: each test signs in as users of its
    /// own (a Guid-based name) and links its tasks to a party number of its own, and looks only at those.
    /// </summary>
    public class DashboardPartyAttachmentsTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own TaskStore and
        /// shares only the database.
        /// </summary>
        private readonly TaskStore _store = new TaskStore();

        /// <summary>
        /// A dp- prefix and 12 hex characters of a new Guid, such as dp-3f2a9c0b1d4e. It is used
        /// for subjects and temp folder names so a test can pick out its own rows.
        /// </summary>
        private static string Tag() { return "dp-" + Guid.NewGuid().ToString("N").Substring(0, 12); }

        /// <summary>
        /// DP and 8 upper-case hex digits, 10 characters in all, giving a user name that is
        /// unlikely to clash with another test's.
        /// </summary>
        private static string NewUser() { return "DP" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant(); }

        /// <summary>
        /// Returns the value CreateTask gives, which the tests then use as the task's id. A
        /// negative targetInDays makes the task overdue from the start. With a party, the task is
        /// linked as a CUSTOMER document with TransNumber set to the party and CustSupNum to
        /// CUST/party. Without one, all three stay null, so the task stays off every party's list.
        /// </summary>
        private int Send(string sender, string recipient, string subject, int targetInDays, string party = null)
        {
            return _store.CreateTask(new NewTask
            {
                Sender = sender, Recipients = { recipient }, Subject = subject, Priority = "Follow up",
                TargetDate = DateTime.Today.AddDays(targetInDays), Notes = "Notes of " + subject,
                Type = party == null ? null : "CUSTOMER", TransNumber = party, CustSupNum = party == null ? null : "CUST/" + party
            });
        }

        /// <summary>A file of its own in a folder of its own; null content makes an empty file.</summary>
        private static string NewFile(string name, string content)
        {
            // Each file gets a fresh Tag folder, so names such as picked.txt never collide across
            // tests, and a sibling path like copy.txt lands in a folder the test owns.
            string dir = Path.Combine(Path.GetTempPath(), Tag());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, content ?? "");
            return path;
        }

        /// <summary>Drops files on a control as Explorer does.</summary>
        private static void Drop(Control control, params string[] paths)
        {
            // FileDrop holding a string array is the format a drop handler reads for dragged
            // files.
            Drop(control, new DataObject(DataFormats.FileDrop, paths));
        }

        private static void Drop(Control control, IDataObject data)
        {
            Ui.Raise(control, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        /// <summary>Puts the mouse over a row of the grid and double-clicks it.</summary>
        private static void DoubleClickRow(GridControl grid, GridView view, int rowHandle)
        {
            // Scans down the client area at mid-width for the first y whose hit test lands on the
            // row. First throws if the row is not on screen.
            int x = grid.ClientSize.Width / 2;
            int y = Enumerable.Range(0, grid.ClientSize.Height).First(i => view.CalcHitInfo(new Point(x, i)).RowHandle == rowHandle);
            // Two pixels below that first y keeps the point inside the row rather than on its
            // edge. OnDoubleClick gets EventArgs.Empty, which carries no location, so the cursor
            // placed here is the only sign of which row was hit.
            Cursor.Position = grid.PointToScreen(new Point(x, y + 2));
            Ui.Raise(grid, "OnDoubleClick", EventArgs.Empty);
        }

        /// <summary>
        /// The next common file dialog (Mono shows it in a Form of its own) gets this path typed into its name box and
        /// its Open or Save button pressed.
        /// </summary>
        private static void OnFileDialog(string path, string button)
        {
            // Callers set this up before the click that shows the dialog, because a modal dialog
            // keeps that click from returning until it closes.
            Ui.OnDialog<Form>(d =>
            {
                // The editable, DropDown-style combo box is taken as the file-name box; if there
                // are several, the first one wins.
                Ui.All(d).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                // Single fails the test when no button, or more than one, has this text.
                Ui.All(d).OfType<Button>().Single(b => b.Text == button).PerformClick();
            });
        }

        private static int Tile(frmTaskDashboard form, string label)
        {
            // Tile labels may show thousands separators in the current culture; for example, 1,234
            // under en-US parses to 1234. Any other text throws.
            return int.Parse(Ui.Get<LabelControl>(form, label).Text, NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
        }

        private static int CreatedThisWeek(frmTaskDashboard form)
        {
            // The last WeekTrend row is the newest week. Its Created count is what grows when
            // tasks are made now.
            return ((IEnumerable<WeekTrend>)Ui.Get<ChartControl>(form, "chartTrend").DataSource).Last().Created;
        }

        private static void Focus(ctrlTaskAttachments box, string fileName)
        {
            // LocateByValue finds the row whose FileName matches. Save as, Open and Remove then
            // act on the focused row.
            var view = Ui.Get<GridView>(box, "viewAttachments");
            view.FocusedRowHandle = view.LocateByValue("FileName", fileName);
        }

        // ------------------------------------------------------------------ team workload

        [Fact]
        public void Dashboard_FromTheTeamGroup_CountsNewWork_ReloadsOnRefreshAndPeriod_DoubleClickOpensTheTask()
        {
            string sender = NewUser(), owner = NewUser();
            Ui.Run(() =>
            {
                // Signs in with supervisor: true, unlike Dashboard_IsNotOfferedToAPlainUser, where
                // the item is not shown.
                Ui.SignIn(sender, supervisor: true);
                frmTasksMain main = Ui.Open(new frmTasksMain());
                Ui.ClickItem(main, "Team workload");
                frmTaskDashboard dash = null;
                // The condition needs both the form and its Updated text, so the baseline below is
                // read only after the first load has finished.
                Assert.True(Ui.WaitFor(() => (dash = Ui.Forms<frmTaskDashboard>().FirstOrDefault()) != null
                                             && Ui.Get<LabelControl>(dash, "lblUpdated").Text.StartsWith("Updated")));
                // These baselines can already include other tests' tasks, which is why the later
                // checks add to them instead of using fixed numbers.
                int open = Tile(dash, "lblOpenValue"), overdue = Tile(dash, "lblOverdueValue"), unread = Tile(dash, "lblUnreadValue");
                int created = CreatedThisWeek(dash);

                // Due yesterday and not yet read, so one refresh should raise open, overdue and
                // unread by one each. Only open is waited for; the other two are read once it has
                // changed.
                Send(sender, owner, Tag(), -1);
                Ui.Get<SimpleButton>(dash, "btnRefresh").PerformClick();
                Assert.True(Ui.WaitFor(() => Tile(dash, "lblOpenValue") == open + 1));
                Assert.Equal(overdue + 1, Tile(dash, "lblOverdueValue"));
                Assert.Equal(unread + 1, Tile(dash, "lblUnreadValue"));

                // Due in two days, so open rises again but overdue does not. Nothing but the
                // cboPeriod change comes between this send and the checks, so the change itself
                // must reload the figures.
                Send(sender, owner, Tag(), 2);
                Ui.Get<ComboBoxEdit>(dash, "cboPeriod").SelectedIndex = 3;
                Assert.True(Ui.WaitFor(() => Tile(dash, "lblOpenValue") == open + 2));
                Assert.Equal(overdue + 1, Tile(dash, "lblOverdueValue"));
                // created + 2 holds because both tasks were made just now and so fall in the
                // chart's last week.
                Assert.Equal(created + 2, CreatedThisWeek(dash));
                Assert.NotEmpty((IEnumerable<PersonWorkload>)Ui.Get<ChartControl>(dash, "chartPeople").DataSource);

                var view = Ui.Get<GridView>(dash, "viewStuck");
                // Row 0 is whatever the stuck list shows first, not necessarily one of this test's
                // tasks. The check only needs the frmTaskN that opens to carry that row's IdKey.
                var first = (StuckTask)view.GetRow(0);
                DoubleClickRow(Ui.Get<GridControl>(dash, "gridStuck"), view, 0);
                Assert.True(Ui.WaitFor(() => Ui.Forms<frmTaskN>().Any(f => f.iIdKey == first.IdKey && f.Visible)));
            });
        }

        [Fact]
        public void Dashboard_IsNotOfferedToAPlainUser()
        {
            Ui.Run(() =>
            {
                Ui.SignIn(NewUser());
                frmTasksMain main = Ui.Open(new frmTasksMain());
                Assert.False(Ui.ItemShown(main, "Team workload"));
            });
        }

        // ------------------------------------------------------------------ a party's tasks

        [Fact]
        public void PartyTasks_GroupedByMonthWithSummary_OpenOnlyFilter_Detail_DoubleClick_NewTaskPreLinked()
        {
            string user = NewUser(), other = NewUser(), tag = Tag();
            // A nine-digit party from 100000000 to 999999998, since Random.Next excludes its upper
            // bound. It keeps this test's party apart from other tests' parties.
            string party = new Random().Next(100000000, 999999999).ToString(CultureInfo.InvariantCulture);
            int late = Send(user, other, tag + " late", -2, party);
            Send(user, other, tag + " soon", 3, party);
            int done = Send(user, other, tag + " done", 1, party);
            // After this: three tasks on the party, two of them open, and only the one due two
            // days ago overdue.
            _store.Complete(_store.GetTask(done), user, "");
            // No party, so this task must stay out of the panel's count.
            Send(user, other, tag + " elsewhere", 1);

            Ui.Run(() =>
            {
                Ui.SignIn(user);
                var panel = new ctrlPartyTasks { Dock = DockStyle.Fill };
                var form = new Form { ClientSize = new Size(1000, 650) };
                form.Controls.Add(panel);
                // ShowParty runs from Load, once the form exists. Its CUST type matches the CUST/
                // prefix that Send writes into CustSupNum.
                form.Load += (s, e) => panel.ShowParty("CUST", party, "Acme " + tag);
                Ui.Open(form);
                var summary = Ui.Get<LabelControl>(panel, "lblSummary");
                var view = Ui.Get<GridView>(panel, "viewTimeline");
                // The summary starts as Loading tasks…, so any other text means the load is over.
                Assert.True(Ui.WaitFor(() => summary.Text != "Loading tasks…"));
                Assert.Equal("3 tasks · 2 open · 1 overdue", summary.Text);
                // One month group row over the three task rows; the first task is focused and shown in the detail pane.
                Assert.Equal(4, view.RowCount);
                Assert.False(view.IsDataRow(view.GetVisibleRowHandle(0)));
                var focused = (PartyTaskItem)view.GetRow(view.FocusedRowHandle);
                Assert.Contains("Notes of " + focused.Subject, Ui.Get<MemoEdit>(panel, "memDetail").Text);

                // The open-only filter drops the done task, leaving 3 rows (the month group and
                // two tasks). The summary still counts all three tasks.
                Ui.Get<CheckEdit>(panel, "chkOpenOnly").Checked = true;
                Assert.Equal(3, view.RowCount);
                Assert.Equal("3 tasks · 2 open · 1 overdue", summary.Text);

                // The late task is looked up by IdKey, because the focused or first row need not
                // be it.
                DoubleClickRow(Ui.Get<GridControl>(panel, "gridTimeline"), view, view.LocateByValue("IdKey", late));
                Assert.True(Ui.WaitFor(() => Ui.Forms<frmTaskN>().Any(f => f.iIdKey == late && f.Visible)));

                Ui.Get<SimpleButton>(panel, "btnNew").PerformClick();
                frmTaskN task = null;
                Assert.True(Ui.WaitFor(() => (task = Ui.Forms<frmTaskN>().FirstOrDefault(f => f.iAction == 1 && f.Visible)) != null));
                // The new task starts linked to the party shown, with its document type and party
                // number in txtDocument.
                Assert.Equal("CUSTOMER " + party, Ui.Get<TextEdit>(task, "txtDocument").Text);
                Ui.Get<TextEdit>(task, "txtSubject").Text = tag + " new";
                Ui.Answer(DialogResult.Yes);   // nobody on the To line: a task for yourself
                Ui.ClickItem(task, "Send");
                // Going from 3 tasks and 2 open to 4 and 3 shows the panel reloaded after the
                // send, and the new task is then the focused row.
                Assert.True(Ui.WaitFor(() => summary.Text == "4 tasks · 3 open · 1 overdue"));
                Assert.Equal(tag + " new", ((PartyTaskItem)view.GetRow(view.FocusedRowHandle)).Subject);
            });
            // Checked again in the store after the UI has closed, including the CUST/ link that
            // came from txtDocument.
            Assert.Contains(_store.GetPartyTasks("CUST", party), t => t.Subject == tag + " new" && t.CustSupNum.Trim() == "CUST/" + party);
        }

        // ------------------------------------------------------------------ attachments

        [Fact]
        public void Attachments_InThePreview_AddFromDialogDropAndPaste_SaveACopy_ProgramsAsk_RemoveOwn_NotedInTheThread()
        {
            string sender = NewUser(), me = NewUser(), tag = Tag();
            int id = Send(sender, me, tag, 3);
            // tool.bat has a script extension, which the Open button later warns about.
            string picked = NewFile("picked.txt", "picked " + tag), pasted = NewFile("pasted.txt", "pasted"), tool = NewFile("tool.bat", "echo");
            // copy.txt sits next to picked.txt and does not exist yet, so File.Exists below shows
            // that the save happened.
            string copy = Path.Combine(Path.GetDirectoryName(picked), "copy.txt");

            Ui.Run(() =>
            {
                Ui.SignIn(me);
                frmTasksMain main = Ui.Open(new frmTasksMain());
                // The preview subject equal to the tag shows this test's task is the one being
                // previewed.
                Assert.True(Ui.WaitFor(() => Ui.Get<LabelControl>(main, "lblPreviewSubject").Text == tag));
                Ui.Get<DevExpress.XtraTab.XtraTabControl>(main, "tabPreview").SelectedTabPage = Ui.Get<DevExpress.XtraTab.XtraTabPage>(main, "tpAttachments");
                var box = Ui.Get<ctrlTaskAttachments>(main, "previewAttachments");
                var grid = Ui.Get<GridControl>(box, "gridAttachments");

                OnFileDialog(picked, "Open");
                Ui.Get<SimpleButton>(box, "btnAdd").PerformClick();
                Assert.True(Ui.WaitFor(() => box.Count == 1));
                // A dropped picture is saved as a PNG; Ctrl+V pastes copied files.
                Drop(grid, new DataObject(DataFormats.Bitmap, new Bitmap(16, 8)));
                Clipboard.SetFileDropList(new System.Collections.Specialized.StringCollection { pasted, tool });
                Ui.Press(grid, Keys.Control | Keys.V);
                // One from the dialog, one picture and two pasted files make 4. The .bat file is
                // accepted as an attachment and only questioned when opened.
                Assert.Equal(4, box.Count);
                Assert.Equal("Attachments (4)", Ui.Get<DevExpress.XtraTab.XtraTabPage>(main, "tpAttachments").Text);
                string thread = Ui.Get<MemoEdit>(main, "memPreviewThread").Text;
                Assert.Contains(me + " : Attached picked.txt", thread);
                Assert.Contains(me + " : Attached pasted.txt", thread);
                // The screenshot's name varies, so only part of it is matched here. The store
                // check at the end requires Screenshot … .png and image/png.
                Assert.Contains(" : Attached Screenshot ", thread);

                Focus(box, "picked.txt");
                OnFileDialog(copy, "Save");
                Ui.Get<SimpleButton>(box, "btnSaveAs").PerformClick();
                Assert.True(Ui.WaitFor(() => File.Exists(copy)));
                // Equal content shows the saved bytes are picked.txt's, not another attachment's.
                Assert.Equal("picked " + tag, File.ReadAllText(copy));

                Focus(box, "tool.bat");
                Ui.Answer(DialogResult.No);
                Ui.Get<SimpleButton>(box, "btnOpen").PerformClick();
                // Opening tool.bat must first bring up the program or script warning; the No
                // queued above is the reply to that question.
                Assert.Contains(Ui.Messages, m => m.StartsWith("\"tool.bat\" is a program or script"));

                Focus(box, "picked.txt");
                Ui.Answer(DialogResult.Yes);
                Ui.Get<SimpleButton>(box, "btnRemove").PerformClick();
                // Removing one's own file after a Yes drops the count from 4 to 3.
                Assert.Equal(3, box.Count);
                Assert.Contains(me + " : Removed attachment picked.txt", Ui.Get<MemoEdit>(main, "memPreviewThread").Text);
            });
            List<TaskAttachment> stored = _store.GetAttachments(_store.GetTask(id));
            // picked.txt was removed, so only the pasted files and one screenshot remain, matched
            // by name pattern.
            Assert.Equal(new[] { "pasted.txt", "tool.bat" }, stored.Select(a => a.FileName).Where(n => !n.StartsWith("Screenshot")).OrderBy(n => n));
            Assert.Contains(stored, a => a.FileName.StartsWith("Screenshot ") && a.FileName.EndsWith(".png") && a.ContentType == "image/png");
            // Every remaining attachment was added by me, including the screenshot.
            Assert.All(stored, a => Assert.Equal(me, a.AddedBy));
        }

        [Fact]
        public void Attachments_OnASavedTask_EmptyFileIsRefused_TheOtherIsAddedAndNoted_OthersFilesAreRemovedOnlyByWhoManagesTheTask()
        {
            string sender = NewUser(), me = NewUser(), tag = Tag();
            int id = Send(sender, me, tag, 3);
            // One file from each side, so removal can be tried on the other person's file from
            // both seats.
            _store.AddAttachment(_store.GetTask(id), sender, "from-sender.txt", new byte[] { 1 });
            _store.AddAttachment(_store.GetTask(id), me, "from-me.txt", new byte[] { 2 });
            string empty = NewFile("empty.txt", null), good = NewFile("good.txt", "good");

            Ui.Run(() =>
            {
                Ui.SignIn(me);
                frmTaskN mine = Ui.Open(new frmTaskN { iAction = 2, iIdKey = id });
                var box = Ui.Get<ctrlTaskAttachments>(mine, "attachmentsBox");
                Drop(Ui.Get<GridControl>(box, "gridAttachments"), empty, good);
                Assert.True(Ui.WaitFor(() => Ui.Messages.Any(m => m.Contains("\"empty.txt\" is empty"))));
                // The empty file is refused while good.txt is still added: the two seeded files
                // plus one make 3.
                Assert.Equal(3, box.Count);
                // The file that was added still reaches the conversation beside the refusal.
                Assert.Contains(me + " : Attached good.txt", Ui.Get<MemoEdit>(mine, "memThread").Text);

                // The recipient may not remove the sender's file, by button or Delete key.
                Focus(box, "from-sender.txt");
                Assert.False(Ui.Get<SimpleButton>(box, "btnRemove").Enabled);
                Ui.Press(Ui.Get<GridControl>(box, "gridAttachments"), Keys.Delete);
                Ui.Pump(200);
                // Neither the disabled button nor the Delete key may remove the file; the count is
                // read after the pause so a late removal would still show.
                Assert.Equal(3, box.Count);
                mine.Dispose();

                // The sender manages the task, so may remove the recipient's file.
                Ui.SignIn(sender);
                frmTaskN theirs = Ui.Open(new frmTaskN { iAction = 2, iIdKey = id });
                box = Ui.Get<ctrlTaskAttachments>(theirs, "attachmentsBox");
                Focus(box, "from-me.txt");
                Ui.Answer(DialogResult.Yes);
                Ui.Get<SimpleButton>(box, "btnRemove").PerformClick();
                // The sender removes the recipient's file, and 3 becomes 2.
                Assert.Equal(2, box.Count);
            });
            // The order is checked as the store returns it: the sender's seeded file, then
            // good.txt.
            Assert.Equal(new[] { "from-sender.txt", "good.txt" }, _store.GetAttachments(_store.GetTask(id)).Select(a => a.FileName));
        }

        [Fact]
        public void Attachments_OnANewTask_WaitUntilItIsSent()
        {
            string me = NewUser(), tag = Tag();
            string keep = NewFile("keep.txt", "keep"), drop = NewFile("drop.txt", "drop");
            int id = 0;
            Ui.Run(() =>
            {
                Ui.SignIn(me);
                frmTaskN form = Ui.Open(new frmTaskN { iAction = 1 });
                var box = Ui.Get<ctrlTaskAttachments>(form, "attachmentsBox");
                Drop(Ui.Get<GridControl>(box, "gridAttachments"), keep, drop);
                // Both dropped files count at once on this unsent form, before the task has an id.
                Assert.Equal(2, box.Count);
                // A waiting file goes without a question.
                Focus(box, "drop.txt");
                Ui.Get<SimpleButton>(box, "btnRemove").PerformClick();
                Assert.Equal(1, box.Count);
                Assert.Empty(Ui.Messages);

                Ui.Get<TextEdit>(form, "txtSubject").Text = tag;
                Ui.Answer(DialogResult.Yes);   // a task for yourself
                Ui.ClickItem(form, "Send");
                Assert.True(Ui.WaitFor(() => !form.Visible));
                // iIdKey is read once the form has hidden after Send; the store checks after Run
                // use it as the new task's id.
                id = form.iIdKey;
            });
            TaskRecord task = _store.GetTask(id);
            Assert.Equal(tag, task.Subject);
            // Only keep.txt reaches the store, and its Attached line appears in the saved task's
            // thread.
            Assert.Equal(new[] { "keep.txt" }, _store.GetAttachments(task).Select(a => a.FileName));
            Assert.Contains(me + " : Attached keep.txt", _store.GetThread(task));
        }
    }
}
