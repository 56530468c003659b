/*
 * Drives the task window end to end. Each test either seeds tasks straight into TaskStore or fills
 * the window's editors, then clicks ribbon items by caption through Ui.ClickItem, and finally
 * checks both the stored rows and the form's own controls. Confirmation boxes are answered in
 * advance with Ui.Answer, and dialogs the window opens are handled by Ui.OnDialog callbacks
 * registered before the click that opens them. Ui.Messages gathers the message box texts, which
 * the error-path tests compare in full. Rows are found through a fresh subject from Tag.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MelvinixCore;
using PriteMex.Data;
using Xunit;

namespace PriteMex.Tests
{
    /// <summary>
    /// The task window (frmTaskN) opened as the start and the task manager open it, driven
    /// through its ribbon and editors against the MariaDB stand-in. Each test makes its own tasks (a
    /// unique subject) and looks only at those.
    /// </summary>
    public class TaskWindowTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets its own
        /// TaskStore.
        /// </summary>
        private readonly TaskStore _store = new TaskStore();

        /// <summary>
        /// Yields "tn-" plus the first 12 hex digits of a hyphen-free Guid, 15 characters in all.
        /// The result is used as the subject and as the temp file name.
        /// </summary>
        private static string Tag() { return "tn-" + Guid.NewGuid().ToString("N").Substring(0, 12); }

        /// <summary>
        /// Writes a task directly through the store, bypassing the window. The sender, priority,
        /// target date (five days out) and notes are fixed, and the params list becomes the
        /// recipients. The returned key is what Rows, GetTask and OpenTask take.
        /// </summary>
        private int Send(string subject, string type = null, string number = null, string custSup = null, params string[] to)
        {
            return _store.CreateTask(new NewTask
            {
                Sender = "ANNA", Subject = subject, Priority = "Follow up", TargetDate = DateTime.Today.AddDays(5),
                Notes = "Notes " + subject, Type = type, TransNumber = number, CustSupNum = custSup, Name = "Acme Farms",
                Recipients = to.ToList()
            });
        }

        /// <summary>
        /// Loads one record and then its whole conversation, which is one row per recipient.
        /// </summary>
        private List<TaskRecord> Rows(int link) { return _store.GetConversation(_store.GetTask(link)); }

        private List<TaskRecord> RowsBySubject(string user, string subject)
        {
            // A null subject is read as "" so StartsWith cannot throw. The prefix match still
            // finds rows whose subject was later extended.
            return _store.GetActiveTasks(user).Where(r => (r.Subject ?? "").StartsWith(subject)).ToList();
        }

        private static frmTaskN OpenTask(string user, int id)
        {
            // Signs in before the form is built, so the window opens as that user. Recipient-only
            // and sender-only ribbon items therefore depend on this call.
            Ui.SignIn(user);
            // iAction 2 opens the saved task whose key is iIdKey.
            return Ui.Open(new frmTaskN { iAction = 2, iIdKey = id });
        }

        private static frmTaskN NewTask(string type, string number, string custSup = "CUST/100")
        {
            // iAction 1 starts a new task linked to the given document. Callers must sign in
            // first, since this helper does not. The document box shows type and number joined by
            // a space.
            return Ui.Open(new frmTaskN { iAction = 1, iTransactionType = type, iTransactionNumber = number, iCustSupNumber = custSup, iName = "Acme Farms" });
        }

        /// <summary>
        /// Fetches a named control or member from the owner through Ui.Get, so tests address
        /// editors by their designer names.
        /// </summary>
        private static T Field<T>(object owner, string name) { return Ui.Get<T>(owner, name); }

        // People and a group on the To line, type, date, subject, notes, no reply needed, the caller's
        // document link and a pasted file; the group expands, the notes reach the invoice's customer.
        [Fact]
        public void SendNewTask_ExpandsGroupsKeepsTheLinkAndFilesAndLogsToTheCustomer()
        {
            string tag = Tag();
            // The file is named after the tag, so the stored attachment name can be predicted as
            // tag + ".txt".
            string file = Path.Combine(Path.GetTempPath(), tag + ".txt");
            File.WriteAllText(file, "quote for " + tag);
            Ui.Run(() =>
            {
                Ui.SignIn("ANNA");
                frmTaskN f = NewTask("INVOICE", "1001");
                Assert.Equal("INVOICE 1001", Field<TextEdit>(f, "txtDocument").Text);
                // Tokens use "U:" for a user and "G:" for a group. The group has to be expanded
                // into people for the three expected rows to appear.
                Field<TokenEdit>(f, "tokTo").EditValue = new List<object> { "U:ADMIN", "G:Workshop" };
                // Index 0 picks the first task type. Its text is read below and must end up in
                // each row's Priority column.
                Field<ComboBoxEdit>(f, "cboTask").SelectedIndex = 0;
                Field<DateEdit>(f, "dteTarget").EditValue = DateTime.Today.AddDays(3);
                Field<TextEdit>(f, "txtSubject").Text = tag;
                Field<MemoEdit>(f, "memNotes").Text = "Call about " + tag;
                Field<ToggleSwitch>(f, "tglResponse").IsOn = false;
                var box = Field<ctrlTaskAttachments>(f, "attachmentsBox");
                // The paste button reads file paths from the clipboard's file drop list, so one
                // path there gives exactly one attachment.
                Clipboard.SetFileDropList(new StringCollection { file });
                Field<SimpleButton>(box, "btnPaste").PerformClick();
                Assert.Equal(1, box.Count);
                // Read before sending, because the form is disposed once the send succeeds.
                string code = Field<ComboBoxEdit>(f, "cboTask").Text;

                Ui.ClickItem(f, "Send");

                // The failure text joins Ui.Messages, so any warning that stopped the send is
                // shown in the test output.
                Assert.True(Ui.WaitFor(() => f.IsDisposed), string.Join(" | ", Ui.Messages));
                Assert.Equal(DialogResult.OK, f.DialogResult);
                // After a successful send the form's iIdKey holds the new task's key.
                List<TaskRecord> rows = Rows(f.iIdKey);
                Assert.Equal(new[] { "ADMIN", "BEN", "CARL" }, rows.Select(r => r.RecName).OrderBy(n => n));
                Assert.All(rows, r =>
                {
                    Assert.Equal(tag, r.Subject);
                    Assert.Equal("Call about " + tag, r.Notes);
                    Assert.Equal(code, r.Priority);
                    Assert.Equal(DateTime.Today.AddDays(3), r.TargetDate);
                    Assert.False(r.ResponseRequired);
                    Assert.Equal("Workshop", r.Group);
                    // Type, number, customer/supplier number and name are copied onto every
                    // recipient's row, not just one.
                    Assert.Equal(new[] { "INVOICE", "1001", "CUST/100", "Acme Farms" }, new[] { r.Type, r.TransNumber, r.CustSupNum, r.Name });
                });
                // Only the first row is checked for the attachment.
                Assert.Equal(new[] { tag + ".txt" }, _store.GetAttachments(rows[0]).Select(a => a.FileName));
                // The customer number is the part after "CUST/" in the link. The note is written
                // as "FROM TASK: (number) sender : notes".
                Assert.Contains("FROM TASK: (1001) ANNA : Call about " + tag, TaskStoreTests.CustomerNotes("100"));
            });
            File.Delete(file);
        }

        // A recipient reads, replies to all, replies privately and closes their copy; the sender sees one
        // private thread per recipient, changes the subject, adds a person and completes the task.
        [Fact]
        public void WorkOpenTask_RecipientRepliesAndClosesSenderSavesAddsAndCompletes()
        {
            string tag = Tag();
            // The task goes to two recipients and carries no document link.
            int id = Send(tag, null, null, null, "BEN", "CARL");
            // That recipient's own row key, which differs from the key returned by Send.
            int benRow = Rows(id).Single(r => r.RecName == "BEN").IdKey;
            Ui.Run(() =>
            {
                frmTaskN f = OpenTask("BEN", benRow);
                // Opening the row as its recipient clears the New flag in the store.
                Assert.False(_store.GetTask(benRow).New);
                // Saving and completing are sender actions, so a recipient's window hides both
                // items.
                Assert.False(Ui.ItemShown(f, "Save changes") || Ui.ItemShown(f, "Complete task"));

                Field<MemoEdit>(f, "memReply").Text = "all " + tag;
                Ui.ClickItem(f, "Reply to all");
                // Reply to all appends "USER : text" to the thread shared by the conversation.
                Assert.Contains("BEN : all " + tag, _store.GetThread(_store.GetTask(id)));
                // The open window's thread box is refreshed without reopening the form.
                Assert.Contains("BEN : all " + tag, Field<MemoEdit>(f, "memThread").Text);

                Field<MemoEdit>(f, "memReply").Text = "mine " + tag;
                Ui.ClickItem(f, "Reply privately");
                // A private reply lands in that recipient's PersonalNotes and the private box, and
                // stays out of the shared thread.
                Assert.Contains("BEN : mine " + tag, _store.GetTask(benRow).PersonalNotes);
                Assert.Contains("BEN : mine " + tag, Field<MemoEdit>(f, "memPrivate").Text);
                Assert.DoesNotContain("mine " + tag, _store.GetThread(_store.GetTask(id)));

                // Queued before the click because closing a copy asks for confirmation first.
                Ui.Answer(DialogResult.Yes);
                Ui.ClickItem(f, "Close my copy");
                Assert.True(Ui.WaitFor(() => f.IsDisposed));
                // TaskRules.StateFor reads the state from that user's point of view.
                Assert.Equal(TaskState.Closed, TaskRules.StateFor(_store.GetTask(benRow), "BEN"));

                frmTaskN s = OpenTask("ANNA", id);
                var with = Field<ComboBoxEdit>(s, "cboPrivateWith");
                // The sender chooses whose private thread to view, one entry per recipient.
                Assert.Equal(new object[] { "BEN", "CARL" }, with.Properties.Items.Cast<object>());
                Assert.Contains("BEN : mine " + tag, Field<MemoEdit>(s, "memPrivate").Text);

                Field<TextEdit>(s, "txtSubject").Text = tag + " v2";
                // The To line is set to a single new person, yet all three rows exist after
                // saving, so the original recipients are kept.
                Field<TokenEdit>(s, "tokTo").EditValue = new List<object> { "U:ADMIN" };
                Ui.ClickItem(s, "Save changes");
                List<TaskRecord> rows = Rows(id);
                Assert.Equal(new[] { "ADMIN", "BEN", "CARL" }, rows.Select(r => r.RecName).OrderBy(n => n));
                // The subject change is written to every row of the conversation.
                Assert.All(rows, r => Assert.Equal(tag + " v2", r.Subject));
                Assert.Contains("ADMIN", Field<MemoEdit>(s, "memRecipients").Text);

                // Completing asks for confirmation too; Yes must be queued first.
                Ui.Answer(DialogResult.Yes);
                Ui.ClickItem(s, "Complete task");
                Assert.True(Ui.WaitFor(() => s.IsDisposed));
                // Every row is flagged complete, not just the sender's.
                Assert.All(Rows(id), r => Assert.True(r.CompleteFlag));
            });
        }

        /// <summary>How many full-width heading rules page 1 of the print preview shows (one under each section heading).</summary>
        private static int HeadingRules(Form preview)
        {
            // Page 1 is the PictureBox named "page1" in the preview. Its image is scanned row by
            // row.
            var page = (Bitmap)Ui.All(preview).OfType<PictureBox>().Single(p => p.Name == "page1").Image;
            int rules = 0;
            bool previous = false;
            for (int y = 0; y < page.Height; y++)
            {
                int run = 0, longest = 0;
                for (int x = 0; x < page.Width; x++)
                {
                    Color c = page.GetPixel(x, y);
                    // A pixel is dark when all three channels are below 128. The run resets on any
                    // lighter pixel.
                    run = c.R < 128 && c.G < 128 && c.B < 128 ? run + 1 : 0;
                    longest = Math.Max(longest, run);
                }
                // Only a dark run longer than 500 pixels counts as a full-width rule, so text
                // strokes never qualify.
                bool rule = longest > 500;
                // A rule is counted on its first row only, so a line three pixels thick adds one.
                // For example, dark rows 100–102 give a single count at y = 100.
                if (rule && !previous) rules++;
                previous = rule;
            }
            return rules;
        }

        // Print shows the task card; the private replies section appears only once there are some.
        [Fact]
        public void PrintTask_ShowsTheCardWithPrivateRepliesOnlyWhenThereAreSome()
        {
            string tag = Tag();
            // One recipient and an invoice link, so the card has a document section to print.
            int id = Send(tag, "INVOICE", "1001", "CUST/100", "BEN");
            Ui.Run(() =>
            {
                frmTaskN f = OpenTask("BEN", id);
                var rules = new List<int>();
                string title = null;
                // Registered before clicking Print. It records the preview title and rule count,
                // then closes the preview so the click can return.
                Ui.OnDialog<Form>(p => { title = p.Text; rules.Add(HeadingRules(p)); p.Close(); });
                Ui.ClickItem(f, "Print");
                // The title is the report class name followed by " - Print Preview".
                Assert.Equal("rptTaskN - Print Preview", title);

                Field<MemoEdit>(f, "memReply").Text = "private " + tag;
                Ui.ClickItem(f, "Reply privately");
                // A new handler is registered for the second preview.
                Ui.OnDialog<Form>(p => { rules.Add(HeadingRules(p)); p.Close(); });
                Ui.ClickItem(f, "Print");

                // Notes and conversation, then notes, conversation and private replies.
                Assert.Equal(new[] { 2, 3 }, rules);
            });
        }

        // Open document opens the host's screen for each kind of link (both names of the legally armed
        // case among them, from a new task and from a saved one); SMS logs what was sent; e-mail and backorder.
        [Fact]
        public void LinkedDocument_OpensHostScreensSmsLogsMailAndBackorder()
        {
            // Each entry holds a link type, a number and the title of the screen that Open
            // document should show. Two type names lead to the same screen.
            var cases = new[]
            {
                new[] { "CUSTOMER", "100", "Profile: customer 100" },
                new[] { "SUPPLIER", "7", "Profile: supplier 7" },
                new[] { "GRV", "12", "Goods received voucher: GRV 12 (Received)" },
                new[] { "CREDIT NOTE", "CN1001", "Credit note: credit note CN1001" },
                new[] { "PURCHASE ORDER", "PO5", "Purchase order: purchase order PO5" },
                new[] { "QUOTATION", "Q1001", "Quotation: quotation Q1001 (Customer)" },
                new[] { "INVOICE", "1001", "Invoice: invoice 1001" },
                new[] { "INVENTORY", "ITM1", "Inventory: item ITM1" },
                new[] { "JOBCARD", "JC1001", "Job card: job card JC1001" },
                new[] { "LEGALY ARMED", "GA1001", "Legally armed: case GA1001" },
                new[] { "GARRAFEN ARMED", "GA1001", "Legally armed: case GA1001" },
                new[] { "FA REGISTER", "42", "Firearm register: register entry 42 (view only)" },
                new[] { "BACKORDER", "BO9", "Backorder: backorder BO9" },
                new[] { "IBT", "IWT3", "Inter-branch transfer: transfer IWT3" },
            };
            string tag = Tag();
            // A saved task using the second name of the legally armed case.
            int id = Send(tag, "GARRAFEN ARMED", "GA1001", "CUST/100", "BEN");
            Ui.Run(() =>
            {
                Ui.SignIn("ANNA");
                string modal = null;
                bool armed = false;
                // Returns the title of whatever screen Open document showed. A modal screen is
                // caught by the handler, and a modeless one is found as the newest ErpScreen and
                // closed here. armed stays true while a handler is still pending, so a modeless
                // case does not stack a second handler.
                Func<Form, string> open = f =>
                {
                    modal = null;
                    // One answer at a time for the modal screens, so none is left to catch the SMS dialog.
                    if (!armed) Ui.OnDialog<ErpScreen>(s => { armed = false; modal = s.Text; s.Close(); });
                    armed = true;
                    Ui.ClickItem(f, "Open document");
                    ErpScreen screen = Ui.Forms<ErpScreen>().LastOrDefault();
                    screen?.Close();
                    // The modal title wins; otherwise the modeless title is used. The result is
                    // null if nothing opened.
                    return modal ?? screen?.Text;
                };
                foreach (string[] c in cases)
                {
                    // Each case uses a fresh, unsaved task, closed afterwards.
                    frmTaskN f = NewTask(c[0], c[1]);
                    Assert.Equal(c[2], open(f));
                    f.Close();
                }

                // Opened as the recipient to show that a saved task resolves its link the same
                // way.
                frmTaskN t = OpenTask("BEN", id);
                Assert.Equal("Legally armed: case GA1001", open(t));

                Ui.OnDialog<frmSendSMSC>(s =>
                {
                    // The SMS dialog addresses the customer taken from the task's CUST/100 link.
                    Assert.Equal("Send SMS: to customer 100", s.Text);
                    Field<TextBox>(s, "txtMessage").Text = "sms " + tag;
                    // Pressing the accept button sends the message and closes the dialog inside
                    // the callback.
                    s.AcceptButton.PerformClick();
                });
                Ui.ClickItem(t, "Send SMS");
                // A sent SMS is logged to the shared thread as "USER : SMS SENT: message".
                Assert.Contains("BEN : SMS SENT: sms " + tag, _store.GetThread(_store.GetTask(id)));
                Assert.Contains("SMS SENT: sms " + tag, Field<MemoEdit>(t, "memThread").Text);

                Ui.ClickItem(t, "Send e-mail");
                // The mail screen stays open and is found through Ui.Forms, with no dialog
                // callback needed.
                Assert.Equal("E-mail: to customer 100, subject \"C/100\"", Ui.Forms<MailScreen>().Single().Text);

                // Signs in again as the sender, because OpenTask switched the signed-in user to
                // the recipient.
                Ui.SignIn("ANNA");
                frmTaskN b = NewTask("CUSTOMER", "100");
                Field<MemoEdit>(b, "memNotes").Text = "two boxes " + tag;
                string backorder = null;
                Ui.OnDialog<frmBackorder>(s => { backorder = s.Text; s.Close(); });
                Ui.ClickItem(b, "New backorder");
                // The backorder screen's title carries the customer and, on a second line, the
                // task's notes.
                Assert.Equal("Backorder: new backorder for customer 100\nNotes: two boxes " + tag, backorder);
            });
        }

        // From template fills the new task from the picked template; Save as template opens the
        // templates window with the form's values as a draft.
        [Fact]
        public void Templates_FillTheTaskFromOneAndHandTheFormOverAsADraft()
        {
            string tag = Tag();
            // The last task code is used so the check cannot pass merely because index 0 is the
            // default.
            string code = _store.GetTaskCodes().Last();
            // SaveTemplate returns the new template's id, which the picker locates by. Recipients
            // are stored as ";"-joined tokens.
            int templateId = _store.SaveTemplate(new TaskTemplate
            {
                Owner = "ANNA", Name = tag, Recipients = "U:BEN;G:Sales", TaskCode = code, Subject = "Subject " + tag,
                Notes = "Notes " + tag, ResponseRequired = false, DueInDays = 3, Active = true
            }, DateTime.Now);
            Ui.Run(() =>
            {
                Ui.SignIn("ANNA");
                // A blank new task with no document link.
                frmTaskN f = Ui.Open(new frmTaskN { iAction = 1 });
                Ui.OnDialog<frmTaskTemplates>(t =>
                {
                    var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(t, "viewTemplates");
                    // Focuses the template's row by its Id before Use is clicked.
                    view.FocusedRowHandle = view.LocateByValue("Id", templateId);
                    Field<SimpleButton>(t, "btnUse").PerformClick();
                });
                Ui.ClickItem(f, "From template");
                // The stored ";"-joined recipients are split back into separate tokens.
                Assert.Equal(new object[] { "U:BEN", "G:Sales" }, (IEnumerable<object>)Field<TokenEdit>(f, "tokTo").EditValue);
                Assert.Equal(code, Field<ComboBoxEdit>(f, "cboTask").Text);
                Assert.Equal("Subject " + tag, Field<TextEdit>(f, "txtSubject").Text);
                Assert.Equal("Notes " + tag, Field<MemoEdit>(f, "memNotes").Text);
                Assert.False(Field<ToggleSwitch>(f, "tglResponse").IsOn);
                // Target date is today plus DueInDays, here today plus 3.
                Assert.Equal(DateTime.Today.AddDays(3), Field<DateEdit>(f, "dteTarget").DateTime);

                // Changed so the draft can be shown to come from the form rather than from the
                // template used.
                Field<TextEdit>(f, "txtSubject").Text = "Draft " + tag;
                TaskTemplate draft = null;
                string shownName = null;
                Ui.OnDialog<frmTaskTemplates>(t =>
                {
                    draft = t.Draft;
                    // The template name box starts with the form's subject.
                    shownName = Field<TextEdit>(t, "txtName").Text;
                    // Closed once this handler has returned, so the discard question can be answered.
                    Ui.Answer(DialogResult.Yes);
                    t.BeginInvoke(new Action(t.Close));
                });
                Ui.ClickItem(f, "Save as template");
                Assert.Equal("Draft " + tag, shownName);
                Assert.Equal(new[] { "Draft " + tag, "U:BEN;G:Sales", code, "Notes " + tag },
                    new[] { draft.Subject, draft.Recipients, draft.TaskCode, draft.Notes });
                Assert.Equal(3, draft.DueInDays);
                Assert.False(draft.ResponseRequired);
            });
            // Runs after Ui.Run, which keeps the template out of later tests.
            _store.DeleteTemplate(templateId);
        }

        // Error paths of Send: a missing task type or target date is refused with a warning and writes nothing;
        // an empty To line asks first (No writes nothing), and Yes makes a task to yourself.
        [Fact]
        public void SendNewTask_RefusesMissingTypeOrDateAndAsksBeforeATaskToYourself()
        {
            string tag = Tag();
            Ui.Run(() =>
            {
                Ui.SignIn("ANNA");
                // Empty type and number leave the task without a link.
                frmTaskN f = NewTask("", "");
                var task = Field<ComboBoxEdit>(f, "cboTask");
                var target = Field<DateEdit>(f, "dteTarget");
                Field<TextEdit>(f, "txtSubject").Text = tag;

                // Clearing the type makes Send stop at the first warning.
                task.EditValue = null;
                Ui.ClickItem(f, "Send");
                // With the type restored and the date cleared, the second warning is about the
                // date.
                target.EditValue = null;
                task.SelectedIndex = 0;
                Ui.ClickItem(f, "Send");
                target.EditValue = DateTime.Today;
                // With the To line empty, the third click asks about a self-task. No is queued so
                // nothing is written.
                Ui.Answer(DialogResult.No);
                Ui.ClickItem(f, "Send");
                // Waits for all three message texts before comparing them in order.
                Assert.True(Ui.WaitFor(() => Ui.Messages.Count == 3));
                Assert.Equal(new[] { "Pick a task type.", "Pick a target date.", "Nobody else is on the To line. Make this a task for yourself?" }, Ui.Messages);
                Assert.False(f.IsDisposed);
                Assert.Empty(RowsBySubject("ANNA", tag));

                // Yes turns the task into one addressed to the signed-in user.
                Ui.Answer(DialogResult.Yes);
                Ui.ClickItem(f, "Send");
                Assert.True(Ui.WaitFor(() => f.IsDisposed));
                TaskRecord self = Rows(f.iIdKey).Single();
                // Sender and recipient are the same user on a single row.
                Assert.Equal(new[] { "ANNA", "ANNA", tag }, new[] { self.SenderName, self.RecName, self.Subject });
            });
        }

        // Error path: opening a task id that does not exist warns and closes the window.
        [Fact]
        public void OpenMissingTask_WarnsAndCloses()
        {
            Ui.Run(() =>
            {
                // int.MaxValue is used as a key that no task has.
                frmTaskN f = OpenTask("ANNA", int.MaxValue);
                Assert.True(Ui.WaitFor(() => f.IsDisposed));
                Assert.Equal(new[] { "That task no longer exists." }, Ui.Messages);
            });
        }

        // Error path: leaving an open task with unsaved changes asks; No keeps it open, Yes closes without saving.
        [Fact]
        public void LeaveOpenTaskWithUnsavedChanges_AsksFirst()
        {
            string tag = Tag();
            int id = Send(tag, null, null, null, "BEN");
            Ui.Run(() =>
            {
                frmTaskN f = OpenTask("ANNA", id);
                Field<TextEdit>(f, "txtSubject").Text = tag + " changed";
                // Leaving with a changed subject asks first; No keeps the window open.
                Ui.Answer(DialogResult.No);
                Ui.ClickItem(f, "Close");
                Assert.True(Ui.WaitFor(() => Ui.Messages.Count == 1));
                Assert.False(f.IsDisposed);

                // Yes closes without saving, so the store still holds the original subject.
                Ui.Answer(DialogResult.Yes);
                Ui.ClickItem(f, "Close");
                Assert.True(Ui.WaitFor(() => f.IsDisposed));
                Assert.Equal(new[] { "Close without saving your changes?", "Close without saving your changes?" }, Ui.Messages);
                Assert.Equal(tag, _store.GetTask(id).Subject);
            });
        }

        // Error path: a firearm register link whose number is not a number warns and opens nothing.
        [Fact]
        public void OpenDocument_BadFirearmRegisterNumberWarns()
        {
            Ui.Run(() =>
            {
                Ui.SignIn("ANNA");
                // "X12" is not numeric, so the register screen cannot be opened for it.
                frmTaskN f = NewTask("FA REGISTER", "X12");
                Ui.ClickItem(f, "Open document");
                Assert.True(Ui.WaitFor(() => Ui.Messages.Count == 1));
                Assert.Equal("The firearm register number \"X12\" isn't valid.", Ui.Messages.Single());
                // The warning is the only result; no register window was created.
                Assert.Empty(Ui.Forms<MelvinixFAC.frmFirearmRegisterN>());
            });
        }
    }
}
