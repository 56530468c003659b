/*
 * Drives the real task manager form end to end. Each test creates tasks in the shared database
 * through TaskStore, signs in, and opens the form inside Ui.Run. It then works the ribbon items,
 * accordion folders, grid list, tile board and scheduler by raising their protected mouse and
 * click methods at points found with the controls' own private hit tests. Answers to questions are
 * queued with Ui.Answer before the action that asks them, and the shown texts are read from
 * Ui.Messages. A per-instance tag in every subject lets assertions ignore other tests' rows, and
 * Dispose completes every task recorded by Keep.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Tile;
using DevExpress.XtraScheduler;
using PriteMex.Data;
using Xunit;

namespace PriteMex.Tests
{
    /// <summary>
    /// The task manager window as the start opens it for ANNA, driven through its ribbon,
    /// folders, list, board and calendar, on tasks sent between ANNA, BEN and CARL. The database is
    /// shared, so each test looks only at its own tasks (a unique subject).
    /// </summary>
    public class TaskManagerTests : IDisposable
    {
        /// <summary>
        /// Used outside the form to create tasks, change their state as other users would, and read
        /// back what the form wrote.
        /// </summary>
        private readonly TaskStore _store = new TaskStore();
        /// <summary>
        /// The link key of each task this test created, completed again by Dispose.
        /// </summary>
        private readonly List<int> _links = new List<int>();
        // Starts with "0" so these tasks come first in a crowded calendar day.
        private readonly string _tag = "0tm-" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// The common case: a reply is required and no invoice is linked.
        /// </summary>
        private int Send(string from, string what, DateTime target, params string[] to)
        {
            return Send(from, what, target, true, null, to);
        }

        /// <summary>A task made by the store, as another user's window would send it; invoice links it to customer 100.</summary>
        private int Send(string from, string what, DateTime target, bool reply, string invoice, params string[] to)
        {
            // The subject starts with the tag so Mine can find it. With an invoice number, Type,
            // TransNumber and the customer fields are filled in; without one they stay null.
            // CreateTask returns the link key.
            return Keep(_store.CreateTask(new NewTask
            {
                Sender = from, Subject = _tag + " " + what, Priority = "Follow up", TargetDate = target, Notes = "Notes of " + what,
                ResponseRequired = reply, Type = invoice == null ? null : "INVOICE", TransNumber = invoice,
                CustSupNum = invoice == null ? null : "CUST/100", Name = invoice == null ? null : "Acme", Recipients = to.ToList()
            }));
        }

        private int Keep(int link)
        {
            // A task created without passing through here is never completed and stays open in the
            // folders of later tests.
            _links.Add(link);
            return link;
        }

        /// <summary>Completes this test's tasks, so they do not crowd later tests' calendar days.</summary>
        public void Dispose()
        {
            // Each conversation is completed by its link key as the signed-in user with no note.
            // xUnit calls this after every test, even a failed one.
            foreach (int link in _links) _store.Complete(_store.GetTask(link), "ANNA", null);
        }

        /// <summary>
        /// GetConversation returns every row of the link. Single fails unless exactly one row
        /// belongs to that recipient.
        /// </summary>
        private TaskRecord Row(int link, string rec) { return _store.GetConversation(_store.GetTask(link)).Single(r => r.RecName == rec); }

        /// <summary>ANNA has read the task BEN or CARL sent her.</summary>
        private int Read(int link)
        {
            // Marking the recipient's copy read moves the task out of New, so it shows as the
            // recipient's turn.
            _store.MarkRead(Row(link, "ANNA"), "ANNA");
            return link;
        }

        /// <summary>The task manager as the start opens it for user (no supervisor rights).</summary>
        private static frmTasksMain OpenAs(string user)
        {
            // Signs in before the form is built so that it loads for that user.
            Ui.SignIn(user);
            return Ui.Open(new frmTasksMain());
        }

        /// <summary>
        /// Left-button mouse arguments for raising the controls' handlers directly. Clicks of 2
        /// stands for a double-click.
        /// </summary>
        private static MouseEventArgs Left(Point p, int clicks = 1) { return new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0); }

        /// <summary>A point of area where owner's own hit test (a private method taking a Point) gives wanted.</summary>
        private static Point Spot(object owner, Size area, string hitTest, object wanted)
        {
            // Reflection finds the private hit test on the owner's runtime type. The scan walks a
            // 6-pixel grid from (2, 2) and returns the first point whose result Equals wanted;
            // Equals also matches boxed row handles and appointment objects. If nothing on screen
            // matches, for example because a card is scrolled away, the search throws.
            MethodInfo test = owner.GetType().GetMethod(hitTest, BindingFlags.Instance | BindingFlags.NonPublic);
            for (int y = 2; y < area.Height; y += 6)
            {
                for (int x = 2; x < area.Width; x += 6)
                {
                    if (Equals(test.Invoke(owner, new object[] { new Point(x, y) }), wanted)) return new Point(x, y);
                }
            }

            throw new InvalidOperationException(hitTest + " never gives " + wanted);
        }

        /// <summary>Clicks the ribbon button of a bar item (a disabled one does nothing).</summary>
        private static void Press(frmTasksMain form, string item)
        {
            // Looks up the item by name, then clicks it through its caption. The caption is what
            // the click helper goes by.
            Ui.ClickItem(form, Ui.Get<BarItem>(form, item).Caption);
        }

        /// <summary>Clicks a folder or view in the accordion.</summary>
        private static void Choose(frmTasksMain form, string element)
        {
            // The accordion is shown as a TreeView inside the AccordionControl, and each folder is
            // a second-level node whose Tag is its element. Raising OnNodeMouseClick on that node
            // reaches the form's folder handler as a user click would.
            var ace = Ui.Get<AccordionControlElement>(form, element);
            TreeView tree = Ui.Get<AccordionControl>(form, "accordionFolders").Controls.OfType<TreeView>().Single();
            TreeNode node = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Tag == ace);
            Ui.Raise(tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
        }

        /// <summary>The rows a list or the board shows, in display order.</summary>
        private static List<TaskListItem> Rows(ColumnView view)
        {
            var rows = new List<TaskListItem>();
            // Handles count up from 0 until IsDataRow fails, so the list follows display order
            // after sorting and filtering.
            for (int h = 0; view.IsDataRow(h); h++) rows.Add((TaskListItem)view.GetRow(h));
            return rows;
        }

        /// <summary>
        /// Keeps only this test's rows and returns their id keys.
        /// </summary>
        private List<int> Mine(ColumnView view) { return Rows(view).Where(r => r.Subject.StartsWith(_tag)).Select(r => r.IdKey).ToList(); }

        private static void Focus(ColumnView view, int idKey)
        {
            // LocateByValue turns the key into a row handle. Pump lets the focus-change handlers,
            // which fill the preview, run before the test reads it.
            view.FocusedRowHandle = view.LocateByValue("IdKey", idKey);
            Ui.Pump();
        }

        private static string Text(frmTasksMain form, string control) { return Ui.Get<Control>(form, control).Text; }

        // ------------------------------------------------------------------ folders and preview

        [Fact]
        public void Folders_SortAnnasTasks_CountThem_MarkUnreadAndOverdue_AndPreviewTheFocusedTask()
        {
            // One task is set up for each folder. "closed" is closed on the recipient's copy, and
            // "done" is completed by the sender. "pair" goes to two recipients: one replies to
            // all, the other replies privately, and an attachment is added.
            DateTime soon = DateTime.Today.AddDays(5);
            int fresh = Send("BEN", "new", soon, true, "1001", "ANNA");
            int mine = Read(Send("BEN", "read", soon, "ANNA"));
            int late = Send("ANNA", "late", DateTime.Today.AddDays(-2), "BEN");
            int info = Read(Send("CARL", "info", soon, false, null, "ANNA"));
            int closed = Send("BEN", "closed", soon, "ANNA");
            _store.CloseMyCopy(Row(closed, "ANNA"), "ANNA", "done here");
            int done = Send("ANNA", "done", soon, "CARL");
            _store.Complete(_store.GetTask(done), "ANNA", null);
            int pair = Send("ANNA", "pair", soon, "BEN", "CARL");
            // Each recipient of "pair" has its own row. One row's key is the link key, and the
            // second recipient's row has to be looked up by its own IdKey.
            int pairCarl = Row(pair, "CARL").IdKey;
            _store.ReplyToAll(Row(pair, "BEN"), "BEN", "ben to all");
            _store.ReplyPrivately(Row(pair, "CARL"), "CARL", "carl private");
            _store.AddAttachment(_store.GetTask(pair), "ANNA", "spec.txt", new byte[] { 1, 2, 3 });
            // Each entry gives the element, its caption and the ids the folder must hold. Both
            // recipient rows of "pair" show in My turn and Sent by me.
            var folders = new[]
            {
                ("aceNew", "New", new[] { fresh }), ("aceMyTurn", "My turn", new[] { mine, pair, pairCarl }),
                ("aceWaiting", "Waiting on others", new[] { late }), ("aceInfo", "Info", new[] { info }),
                ("aceSentByMe", "Sent by me", new[] { late, pair, pairCarl }), ("aceClosed", "Closed", new[] { closed }),
                ("aceCompleted", "Completed", new[] { done })
            };

            Ui.Run(() =>
            {
                frmTasksMain form = OpenAs("ANNA");
                // The window title ends with the open folder's name. New opens first because
                // "fresh" is unread there.
                Assert.Equal("Melvinix Tasks - New", form.Text);    // the first folder with tasks opens
                GridView view = Ui.Get<GridView>(form, "viewTasks");
                var cells = new Dictionary<(int, string), AppearanceObject>();
                // Records the appearance each cell was painted with, keyed by IdKey and field
                // name, so the styles can be checked after a repaint.
                view.RowCellStyle += (s, e) => cells[(((TaskListItem)view.GetRow(e.RowHandle)).IdKey, e.Column.FieldName)] = e.Appearance;
                foreach (var (element, caption, ids) in folders)
                {
                    Choose(form, element);
                    // The ids are compared sorted, because other tests' rows in the shared
                    // database shift the display order.
                    Assert.Equal(ids.OrderBy(i => i), Mine(view).OrderBy(i => i));
                    // Every folder caption except Completed carries a count, and the count covers
                    // all rows in the folder, not just this test's.
                    string count = element == "aceCompleted" ? "" : " (" + Rows(view).Count + ")";
                    Assert.Equal(caption + count, Ui.Get<AccordionControlElement>(form, element).Text);
                }

                Assert.EndsWith("completed in the last 6 months", Ui.Get<BarItem>(form, "bsiCount").Caption);

                Choose(form, "aceNew");
                Focus(view, fresh);
                // Refresh forces a repaint so RowCellStyle fires and fills cells for the focused
                // row.
                Ui.Get<GridControl>(form, "gridTasks").Refresh();
                Assert.Equal(FontStyle.Bold, cells[(fresh, "Subject")].FontStyleDelta);
                // The meta line joins type, number and customer name with a middle dot, and notes
                // that the task is unread.
                Assert.Contains("INVOICE 1001 \u00b7 Acme", Text(form, "lblPreviewMeta"));
                Assert.Contains("New to you", Text(form, "lblPreviewMeta"));

                Choose(form, "aceWaiting");
                Focus(view, late);
                Ui.Get<GridControl>(form, "gridTasks").Refresh();
                // An overdue target date is drawn in the critical colour. A task the user sent is
                // not bolded as unread.
                Assert.Equal(DXSkinColors.ForeColors.Critical, cells[(late, "TargetDate")].ForeColor);
                Assert.NotEqual(FontStyle.Bold, cells[(late, "Subject")].FontStyleDelta);

                Choose(form, "aceMyTurn");
                // Focusing the second recipient's row still previews the whole conversation. The
                // first meta line shows the sender, an arrow and all recipients, and it ends with
                // whose turn it is. The reply to all appears in the thread, and that recipient's
                // private reply appears in the private box. The tab caption counts the
                // attachments.
                Focus(view, pairCarl);
                Assert.Equal(_tag + " pair", Text(form, "lblPreviewSubject"));
                Assert.StartsWith("ANNA \u2192 BEN, CARL\r\n", Text(form, "lblPreviewMeta"));
                Assert.EndsWith("Your turn to reply", Text(form, "lblPreviewMeta"));
                Assert.Contains("BEN : ben to all", Text(form, "memPreviewThread"));
                Assert.Equal("Notes of pair", Text(form, "memPreviewNotes"));
                Assert.Contains("CARL : carl private", Text(form, "memPreviewPrivate"));
                Assert.Equal("Attachments (1)", Text(form, "tpAttachments"));
            });
        }

        // ------------------------------------------------------------------ board

        [Fact]
        public void Board_ShowsOpenTasksAsCardsByTurn_SortedByDue_Coloured_ClickPreviews_DoubleClickOpens()
        {
            // Due dates are given in an order different from the column order, so sorting by due
            // date can be seen.
            DateTime today = DateTime.Today;
            int fresh = Send("BEN", "new", today.AddDays(3), "ANNA");
            int later = Read(Send("BEN", "later", today.AddDays(4), "ANNA"));
            int sooner = Read(Send("BEN", "sooner", today.AddDays(2), "ANNA"));
            int late = Send("ANNA", "late", today.AddDays(-1), "BEN");
            int info = Read(Send("CARL", "info", today.AddDays(3), false, null, "ANNA"));
            int closed = Send("BEN", "closed", today, "ANNA");
            _store.CloseMyCopy(Row(closed, "ANNA"), "ANNA", null);

            Ui.Run(() =>
            {
                frmTasksMain form = OpenAs("ANNA");
                Choose(form, "aceBoard");
                var grid = Ui.Get<GridControl>(form, "gridTasks");
                var board = Ui.Get<TileView>(form, "tileBoard");
                // Choosing the board replaces the grid's MainView with the tile view.
                Assert.Same(board, grid.MainView);
                Press(form, "bbiFind");
                // Typing the tag in the find panel leaves only this test's cards, so the count of
                // 5 below is exact.
                Ui.All(grid).OfType<TextBox>().Single().Text = _tag;
                Ui.Pump();

                List<TaskListItem> cards = Rows(board);                      // in display order
                // Cards are ordered by target date across all columns.
                Assert.Equal(cards.Select(c => c.TargetDate).OrderBy(d => d), cards.Select(c => c.TargetDate));
                Assert.Equal(new[] { "Waiting on others", "My turn", "New", "Info", "My turn" },
                             new[] { late, sooner, fresh, info, later }.Select(id => cards.Single(c => c.IdKey == id).BoardColumn));
                Assert.Equal(5, cards.Count);                                 // the closed one is not on the board

                var colours = new Dictionary<(int, string), Color>();
                // ItemCustomize fires for each card as it is drawn. The handler records the fore
                // colour of its title and due elements.
                board.ItemCustomize += (s, e) =>
                {
                    foreach (string name in new[] { "title", "due" })
                        colours[(((TaskListItem)board.GetRow(e.RowHandle)).IdKey, name)] = e.Item.GetElementByName(name).Appearance.Normal.ForeColor;
                };
                grid.Refresh();
                Assert.Equal(DXSkinColors.ForeColors.Critical, colours[(late, "due")]);
                Assert.Equal(DXSkinColors.ForeColors.Information, colours[(fresh, "title")]);
                // A read card that is not overdue keeps the default colours, which show as empty.
                Assert.True(colours[(sooner, "title")].IsEmpty && colours[(sooner, "due")].IsEmpty);

                // CardAt is the board's private hit test from point to row handle. A mouse down
                // followed by a click, as a real click sends them, makes the info card the
                // previewed task.
                Point card = Spot(board, grid.Size, "CardAt", board.LocateByValue("IdKey", info));
                Ui.Raise(grid, "OnMouseDown", Left(card));
                Ui.Raise(grid, "OnMouseClick", Left(card));
                Assert.Equal(_tag + " info", Text(form, "lblPreviewSubject"));

                card = Spot(board, grid.Size, "CardAt", board.LocateByValue("IdKey", sooner));
                Ui.Raise(grid, "OnMouseDoubleClick", Left(card, 2));
                // WaitFor polls until a task window for that id has opened.
                Assert.True(Ui.WaitFor(() => Ui.Forms<frmTaskN>().Any(f => f.iIdKey == sooner)));
            });
        }

        // ------------------------------------------------------------------ calendar

        /// <summary>Shows the month of today again when yesterday is not in it (today is the 1st).</summary>
        private static void ShowYesterday(SchedulerControl calendar)
        {
            // On the 1st, yesterday belongs to the previous month, so "prev" brings it into view.
            if (DateTime.Today.Day == 1) Ui.All(calendar).OfType<Button>().Single(b => b.Name == "prev").PerformClick();
            Ui.Pump();
        }

        private static Appointment Entry(SchedulerControl calendar, int idKey)
        {
            // Refresh and Pump make the calendar redraw and rebuild its private _hits list of
            // appointments and their rectangles. Single fails if the entry was not drawn.
            calendar.Refresh();
            Ui.Pump();
            return Ui.Get<List<KeyValuePair<Appointment, Rectangle>>>(calendar, "_hits").Select(h => h.Key)
                     .Single(a => (int)a.CustomFields["IdKey"] == idKey);
        }

        /// <summary>Drags the entry with the mouse onto day.</summary>
        private static void Drag(SchedulerControl calendar, Appointment entry, DateTime day)
        {
            // Both points come from the calendar's private hit tests: one on the entry, one on the
            // target day. The button is held down through the move, and Pump(300) gives the drop
            // and any question time to finish.
            Point from = Spot(calendar, calendar.Size, "HitAppointment", entry);
            Point to = Spot(calendar, calendar.Size, "DayAt", day);
            Ui.Raise(calendar, "OnMouseDown", Left(from));
            Ui.Raise(calendar, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            Ui.Raise(calendar, "OnMouseUp", Left(to));
            Ui.Pump(300);
        }

        [Fact]
        public void Calendar_ShowsOpenTasksOnTargetDays_ColouredByKind_DoubleClickOpens_DragMovesAfterConfirming()
        {
            DateTime today = DateTime.Today;
            int sent = Send("ANNA", "sent", today, "BEN");
            int fromBen = Read(Send("BEN", "from ben", today, "ANNA"));

            Ui.Run(() =>
            {
                frmTasksMain form = OpenAs("ANNA");
                Choose(form, "aceCalendar");
                var calendar = Ui.Get<SchedulerControl>(form, "schedulerControl");
                Assert.True(calendar.Visible);
                var colours = new Dictionary<int, Color>();
                // Records each entry's back colour as it is laid out, keyed by IdKey.
                calendar.AppointmentViewInfoCustomizing += (s, e) => colours[(int)e.ViewInfo.Appointment.CustomFields["IdKey"]] = e.ViewInfo.Appearance.BackColor;
                Appointment mineEntry = Entry(calendar, sent), benEntry = Entry(calendar, fromBen);
                // Entries start at midnight of their target day.
                Assert.Equal(today, mineEntry.Start);
                Assert.Equal(today, benEntry.Start);
                Assert.Equal(DXSkinColors.FillColors.Primary, colours[sent]);      // waiting on Ben
                Assert.Equal(DXSkinColors.FillColors.Warning, colours[fromBen]);   // Anna's turn

                Ui.Raise(calendar, "OnMouseDoubleClick", Left(Spot(calendar, calendar.Size, "HitAppointment", benEntry), 2));
                Assert.True(Ui.WaitFor(() => Ui.Forms<frmTaskN>().Any(f => f.iIdKey == fromBen)));
                // Closing the task window makes later lookups of frmTaskN start from an empty set.
                Ui.Forms<frmTaskN>().Single().Close();
                Ui.Pump(300);

                // Yes is queued before the drag, so the move confirmation gets answered. The store
                // then holds the new date on the recipient's row, the thread records the change,
                // and the entry is redrawn on the new day.
                Ui.Answer(DialogResult.Yes);
                Drag(calendar, Entry(calendar, sent), today.AddDays(1));
                Assert.True(Ui.WaitFor(() => Row(sent, "BEN").TargetDate == today.AddDays(1)));
                Assert.StartsWith("Move the target date of \"" + _tag + " sent\"", Ui.Messages.Single());
                Assert.Contains("ANNA : Target date changed from", _store.GetThread(_store.GetTask(sent)));
                Assert.Equal(today.AddDays(1), Entry(calendar, sent).Start);
            });
        }

        [Fact]
        public void Calendar_RefusesAPastDay_AndDoesNotMoveATaskYouDidNotSend()
        {
            DateTime today = DateTime.Today;
            int sent = Send("ANNA", "sent", today, "BEN");
            int fromBen = Read(Send("BEN", "from ben", today, "ANNA"));

            Ui.Run(() =>
            {
                frmTasksMain form = OpenAs("ANNA");
                Choose(form, "aceCalendar");
                var calendar = Ui.Get<SchedulerControl>(form, "schedulerControl");
                // Makes yesterday visible so the entry can be dropped on it.
                ShowYesterday(calendar);

                // A past day gives the refusal message and asks nothing.
                Drag(calendar, Entry(calendar, sent), today.AddDays(-1));
                Assert.True(Ui.WaitFor(() => Ui.Messages.Count == 1));
                Assert.Equal("The target date can't be in the past.", Ui.Messages[0]);

                // Dragging a task that was only received shows no message at all and leaves the
                // entry in place.
                Drag(calendar, Entry(calendar, fromBen), today.AddDays(1));
                Ui.Pump(500);
                Assert.Single(Ui.Messages);                                  // not even asked
                Assert.Equal(today, Entry(calendar, fromBen).Start);
            });
            // Checked after the form has closed: neither row's date changed, and no thread line
            // was written.
            Assert.Equal(today, Row(sent, "BEN").TargetDate);
            Assert.Equal(today, Row(fromBen, "ANNA").TargetDate);
            Assert.Equal("", _store.GetThread(_store.GetTask(sent)));
        }

        // ------------------------------------------------------------------ quick reply

        [Fact]
        public void QuickReply_ToAllGoesInTheThreadAndTheCustomersNotes_PrivatelyOnlyOnThatCopy()
        {
            // Linked to invoice 1001 and so to customer 100. The task is read so that it shows as
            // the viewer's turn.
            int invoice = Read(Send("BEN", "invoice", DateTime.Today.AddDays(3), true, "1001", "ANNA"));
            int pair = Send("ANNA", "pair", DateTime.Today.AddDays(3), "BEN", "CARL");

            Ui.Run(() =>
            {
                frmTasksMain form = OpenAs("ANNA");
                var view = Ui.Get<GridView>(form, "viewTasks");
                var reply = Ui.Get<MemoEdit>(form, "memQuickReply");
                Choose(form, "aceMyTurn");
                Focus(view, invoice);
                // After a reply to all, the box is cleared and the task leaves My turn, because
                // the sender now waits on the other side.
                reply.Text = "to all " + _tag;
                Ui.Get<SimpleButton>(form, "btnReplyAll").PerformClick();
                Ui.Pump();
                Assert.Equal("", reply.Text);
                Assert.DoesNotContain(invoice, Mine(view));                   // now waiting on Ben

                Choose(form, "aceSentByMe");
                // A private reply is written only to the focused row's copy, and the preview shows
                // it at once.
                Focus(view, pair);
                reply.Text = "private " + _tag;
                Ui.Get<SimpleButton>(form, "btnReplyPrivate").PerformClick();
                Ui.Pump();
                Assert.Contains("ANNA : private " + _tag, Text(form, "memPreviewPrivate"));
            });

            Assert.Contains("ANNA : to all " + _tag, _store.GetThread(_store.GetTask(invoice)));
            // A reply to all is also written to the linked customer's notes, prefixed with the
            // invoice number.
            Assert.Contains("FROM TASK: (1001) ANNA : to all " + _tag, TaskStoreTests.CustomerNotes("100"));
            Assert.Contains("ANNA : private " + _tag, Row(pair, "BEN").PersonalNotes);
            // The other recipient's copy gets nothing, and the shared thread stays empty.
            Assert.True(string.IsNullOrEmpty(Row(pair, "CARL").PersonalNotes));
            Assert.Equal("", _store.GetThread(_store.GetTask(pair)));
        }

        [Fact]
        public void QuickReply_Empty_IsRefusedWithAWarning_AndWritesNothing()
        {
            int task = Read(Send("BEN", "empty", DateTime.Today.AddDays(3), "ANNA"));

            Ui.Run(() =>
            {
                frmTasksMain form = OpenAs("ANNA");
                Choose(form, "aceMyTurn");
                Focus(Ui.Get<GridView>(form, "viewTasks"), task);
                // Text made only of spaces and line breaks counts as empty. Both buttons refuse it
                // with the same message.
                Ui.Get<MemoEdit>(form, "memQuickReply").Text = "  \r\n ";
                Ui.Get<SimpleButton>(form, "btnReplyAll").PerformClick();
                Ui.Get<SimpleButton>(form, "btnReplyPrivate").PerformClick();
                Ui.Pump();
                Assert.Equal(new[] { "Write your reply first.", "Write your reply first." }, Ui.Messages);
            });

            TaskRecord row = _store.GetTask(task);
            // Nothing reached the thread or the private notes, and the row is not marked as
            // replied.
            Assert.Equal("", _store.GetThread(row));
            Assert.True(string.IsNullOrEmpty(row.PersonalNotes));
            Assert.False(row.RepliedByRec);
        }

        // ------------------------------------------------------------------ complete

        [Fact]
        public void Complete_OnlyForTheSender_AsksFirst_NoLeavesItOpen_YesCompletesItForEveryone()
        {
            // "complete me" was sent by the viewer to two people. "not mine" was received by the
            // viewer, so it cannot be completed.
            int task = Send("ANNA", "complete me", DateTime.Today.AddDays(3), "BEN", "CARL");
            int fromBen = Read(Send("BEN", "not mine", DateTime.Today.AddDays(3), "ANNA"));

            Ui.Run(() =>
            {
                frmTasksMain form = OpenAs("ANNA");
                var view = Ui.Get<GridView>(form, "viewTasks");
                Choose(form, "aceMyTurn");
                Focus(view, fromBen);
                // Complete is disabled while the focused task was sent by someone else.
                Assert.False(Ui.Get<BarItem>(form, "bbiComplete").Enabled);

                Choose(form, "aceSentByMe");
                Focus(view, task);
                // No is queued first. The question names the task, and the task stays open and
                // listed.
                Ui.Answer(DialogResult.No);
                Press(form, "bbiComplete");
                Assert.Equal("Complete \"" + _tag + " complete me\" for everyone on it?", Ui.Messages.Single());
                Assert.False(_store.GetTask(task).CompleteFlag);
                Assert.Contains(task, Mine(view));

                Ui.Answer(DialogResult.Yes);
                // Yes completes it, so it leaves Sent by me. The check after the run shows that
                // every row of the conversation is flagged complete.
                Press(form, "bbiComplete");
                Assert.DoesNotContain(task, Mine(view));
            });

            Assert.All(_store.GetConversation(_store.GetTask(task)), r => Assert.True(r.CompleteFlag));
        }

        // ------------------------------------------------------------------ find, refresh, print

        [Fact]
        public void FindFiltersTheList_F5Refreshes_PrintPreviewsTheListOrTheMonth()
        {
            int first = Send("BEN", "first", DateTime.Today.AddDays(3), "ANNA");

            Ui.Run(() =>
            {
                frmTasksMain form = OpenAs("ANNA");
                var view = Ui.Get<GridView>(form, "viewTasks");
                Choose(form, "aceNew");
                Press(form, "bbiFind");
                // The find panel's text box is filtered to this test's tag.
                Ui.All(Ui.Get<GridControl>(form, "gridTasks")).OfType<TextBox>().Single().Text = _tag;
                Ui.Pump();
                Assert.Equal(new[] { first }, Rows(view).Select(r => r.IdKey));

                // A task created after the form loaded only shows once F5 reloads the list.
                int second = Send("BEN", "second", DateTime.Today.AddDays(3), "ANNA");
                Ui.Press(form, Keys.F5);
                Assert.Equal(new[] { first, second }, Rows(view).Select(r => r.IdKey).OrderBy(i => i));

                var previews = new List<string>();
                // The handler records each preview window's title and its count of picture boxes,
                // then closes it so Press returns.
                Ui.OnDialog<Form>(f => { previews.Add(f.Text + " / " + Ui.All(f).OfType<PictureBox>().Count()); f.Close(); });
                Press(form, "bbiPrint");
                Choose(form, "aceCalendar");
                // Find is disabled while the calendar is shown.
                Assert.False(Ui.Get<BarItem>(form, "bbiFind").Enabled);
                Ui.OnDialog<Form>(f => { previews.Add(f.Text + " / " + Ui.All(f).OfType<PictureBox>().Count()); f.Close(); });
                Press(form, "bbiPrint");
                // The list preview is titled with the window title. The calendar preview is titled
                // with the current month and year.
                Assert.Equal(new[] { "Melvinix Tasks - New - Print Preview / 1", DateTime.Today.ToString("MMMM yyyy") + " - Print Preview / 1" }, previews);
            });
        }

        // ------------------------------------------------------------------ open and new

        [Fact]
        public void OpenAndDoubleClickShowTheTask_NewShowsABlankOne_ClosingReloadsKeepingTheFocus()
        {
            int task = Read(Send("BEN", "open me", DateTime.Today.AddDays(3), "ANNA"));

            Ui.Run(() =>
            {
                frmTasksMain form = OpenAs("ANNA");
                var view = Ui.Get<GridView>(form, "viewTasks");
                var grid = Ui.Get<GridControl>(form, "gridTasks");
                Choose(form, "aceMyTurn");
                Focus(view, task);
                // Open shows a task window for the focused row, with its IdKey set.
                Press(form, "bbiOpen");
                frmTaskN opened = Ui.Forms<frmTaskN>().Single();
                Assert.Equal(task, opened.iIdKey);
                int arrived = Read(Send("BEN", "arrived", DateTime.Today.AddDays(3), "ANNA"));
                // Closing the task window reloads the list, which brings in the task that arrived
                // meanwhile, and focus returns to the same IdKey.
                opened.Close();
                Ui.Pump();
                Assert.Contains(arrived, Mine(view));                          // reloaded
                Assert.Equal(task, ((TaskListItem)view.GetFocusedRow()).IdKey); // still on the task

                int handle = view.LocateByValue("IdKey", arrived);
                // Scans down the middle of the grid for a y whose hit info is the "arrived" row.
                // The mouse down selects it, and the cursor is moved there too, because
                // OnDoubleClick is raised with empty arguments that carry no point.
                Point row = Enumerable.Range(0, grid.Height).Select(y => new Point(grid.Width / 2, y)).First(p => view.CalcHitInfo(p).RowHandle == handle);
                Ui.Raise(grid, "OnMouseDown", Left(row));
                Cursor.Position = grid.PointToScreen(row);
                Ui.Raise(grid, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(arrived, Ui.Forms<frmTaskN>().Single().iIdKey);
                Ui.Forms<frmTaskN>().Single().Close();
                Ui.Pump();

                Press(form, "bbiNew");
                frmTaskN blank = Ui.Forms<frmTaskN>().Single();
                // New opens an empty task window whose iAction is 1. Closing it reloads the list
                // and keeps the focus on the row focused before.
                Assert.Equal(1, blank.iAction);
                Assert.Equal("", Ui.Get<Control>(blank, "txtSubject").Text);
                int another = Read(Send("BEN", "another", DateTime.Today.AddDays(3), "ANNA"));
                blank.Close();
                Ui.Pump();
                Assert.Contains(another, Mine(view));
                Assert.Equal(arrived, ((TaskListItem)view.GetFocusedRow()).IdKey);
            });
        }
    }
}
