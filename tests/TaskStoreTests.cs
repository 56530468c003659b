/*
 * Runs TaskStore end to end against a shared MySQL-compatible database, so each test creates its
 * own tasks through the store and filters reads by a fresh tag or random number. A conversation is
 * one row per recipient. Every row carries a LinkIDKey equal to the root row's IdKey. The shared
 * thread lives in a separate notes row, and private notes live on each row. The tests read state
 * back through GetTask, GetConversation and GetThread, and raw SQL helpers write pre-conversation
 * rows or read the customer table directly. Template tests wrap their work in try/finally so saved
 * templates are deleted even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelvinixDataLib;
using MySqlConnector;
using PriteMex.Data;
using Xunit;

namespace PriteMex.Tests
{
    /// <summary>
    /// TaskStore against the MariaDB stand-in (PRITEMEX_DB). The database is shared, so every test makes its own rows
    /// (a unique subject or number) and looks only at those.
    /// </summary>
    public class TaskStoreTests
    {
        /// <summary>
        /// A fixed midnight date, so tests can compare the stored TargetDate exactly and format it
        /// with "d" when checking date-change log entries.
        /// </summary>
        private static readonly DateTime Target = new DateTime(2030, 1, 10);
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own store object,
        /// although all of them share the same database rows.
        /// </summary>
        private readonly TaskStore _store = new TaskStore();

        /// <summary>
        /// Gives "ts-" plus the first 12 hex digits of a dash-free GUID, which is 15 characters. It
        /// is used as a subject or template-name prefix so a test can pick its own rows out of
        /// shared lists.
        /// </summary>
        private static string Tag() { return "ts-" + Guid.NewGuid().ToString("N").Substring(0, 12); }

        /// <summary>
        /// Creates a task with a fixed priority, target date and notes, and returns the root row's
        /// id, which is the conversation link. Recipients pass through untouched, so callers can
        /// feed in padded, blank or differently cased names to exercise the store's normalisation.
        /// </summary>
        private int Send(string sender, string subject, params string[] recipients)
        {
            return _store.CreateTask(new NewTask
            {
                Sender = sender, Subject = subject, Priority = "Follow up", TargetDate = Target, Notes = "Task notes",
                Recipients = recipients.ToList()
            });
        }

        /// <summary>
        /// Reads the root row again, then its whole conversation, on every call. Assertions
        /// therefore see what the database holds after the last store call, not an earlier record.
        /// </summary>
        private List<TaskRecord> Rows(int link) { return _store.GetConversation(_store.GetTask(link)); }

        /// <summary>
        /// Single throws if the recipient has no row or more than one, so each lookup also checks
        /// that recipients were merged without duplicates.
        /// </summary>
        private TaskRecord Row(int link, string rec) { return Rows(link).Single(r => r.RecName == rec); }

        // The thread's entries, newest first; the text ends with CR LF, so the last piece is empty.
        private string[] Thread(int link) { return _store.GetThread(_store.GetTask(link)).Split(new[] { "\r\n" }, StringSplitOptions.None); }

        /// <summary>
        /// Thread and private-note entries have the form "&lt;timestamp&gt;: USER : text". The five
        /// subtracted characters are the separators ": " and " : ". For example, with user BEN and
        /// text Checked, the prefix is the line minus 3 + 7 + 5 characters, and it must parse as a
        /// date.
        /// </summary>
        private static void AssertEntry(string line, string user, string text)
        {
            Assert.EndsWith(": " + user + " : " + text, line);
            Assert.True(DateTime.TryParse(line.Substring(0, line.Length - user.Length - text.Length - 5), out _), line);
        }

        // A raw read or write on the stand-in database, values as @p0, @p1...
        private static object Sql(string sql, params object[] values)
        {
            // Opens and disposes its own connection on each call from
            // DbConfig.MainConnectionString, bypassing TaskStore entirely.
            using (MySqlConnection cn = new MySqlConnection(DbConfig.MainConnectionString))
            using (MySqlCommand cmd = new MySqlCommand(sql, cn))
            {
                // Arguments bind in order to @p0, @p1 and so on. A null argument is sent as
                // DBNull.Value, which the legacy insert relies on for an empty CustSupNum or
                // thread.
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                cn.Open();
                // For the legacy insert, the INSERT yields no rows, so the scalar comes from
                // SELECT LAST_INSERT_ID(), which is the new row's id.
                return cmd.ExecuteScalar();
            }
        }

        // A customer's notes in the ERP stand-in's table.
        internal static string CustomerNotes(string number)
        {
            // Convert.ToString turns a null or DBNull result into "", so an unknown customer or
            // empty notes reads as an empty string.
            return Convert.ToString(Sql("SELECT Notes FROM Customers WHERE CustNumber = @p0", number));
        }

        // A row as the module wrote them before conversations: no link, CompleteFlag NULL, the thread in CompletedNotes.
        private static int InsertLegacy(string sender, string rec, string subject, string type, string number, string custSupNum, string thread)
        {
            // Writes LinkIDKey 0 and a NULL CompleteFlag, builds Recipients in SQL as
            // "sender;rec;", and stores any thread text in CompletedNotes. The row is new,
            // unreplied and has status 1.
            return Convert.ToInt32(Sql(
                "INSERT INTO ToDoTable (LinkIDKey, SenderName, RecName, `DateTime`, TargetDate, Subject, `Type`, TransNumber, " +
                "CustSupNum, CompletedNotes, Recipients, Task, CompleteFlag, `New`, `Status`, ResponseRequired) VALUES (0, @p0, @p1, " +
                "NOW(3), @p2, @p3, @p4, @p5, @p6, @p7, CONCAT(@p0, ';', @p1, ';'), 1, NULL, 1, 1, 1); SELECT LAST_INSERT_ID();",
                sender, rec, Target, subject, type, number, custSupNum, thread));
        }

        // ------------------------------------------------------------------ create and read

        [Fact]
        public void CreateTask_OneRowPerDistinctRecipient_RootLinksItselfAndHoldsTheThread()
        {
            string subject = Tag();
            // The sender and recipients are padded and mixed-case, and the list includes a blank,
            // a duplicate, and the sender again. Only two recipient rows are expected. The sender
            // still heads the Recipients string in upper case.
            int link = _store.CreateTask(new NewTask
            {
                Sender = " anna", Subject = subject, Priority = "Quote", TargetDate = Target, Notes = "Line 1\r\nLine 2",
                Type = "QUOTATION", TransNumber = "Q1001", Name = "Berg Hunting Club", CustSupNum = "CUST/200",
                GroupName = "Sales", ResponseRequired = false, Recipients = { " ben ", "CARL", "ben", "", "Anna" }
            });

            // Rows read through the active list leave the long text columns null. The full columns
            // come from GetConversation.
            TaskRecord carl = _store.GetActiveTasks("CARL").Single(r => r.Subject == subject);
            Assert.Null(carl.Recipients);                                   // list columns leave the long texts out
            List<TaskRecord> rows = _store.GetConversation(carl);
            Assert.Equal(new[] { "BEN", "CARL" }, rows.Select(r => r.RecName));
            // The root comes first whichever copy was passed in, and the remaining rows follow by
            // recipient name.
            Assert.Equal(link, rows[0].IdKey);                              // the root first, whichever row was asked about
            foreach (TaskRecord r in rows)
            {
                Assert.Equal(link, r.LinkIDKey);
                Assert.Equal("ANNA", r.SenderName);
                Assert.Equal("ANNA;BEN;CARL;", r.Recipients);
                Assert.Equal("Line 1\r\nLine 2", r.Notes);
                Assert.Equal(Target, r.TargetDate);
                Assert.Equal(new[] { "Quote", "QUOTATION", "Q1001", "Berg Hunting Club", "CUST/200", "Sales" },
                    new[] { r.Priority, r.Type, r.TransNumber, r.Name, r.CustSupNum, r.Group });
                // With two recipients the conversation counts as a group, and the sender starts
                // out holding the turn.
                Assert.True(r.New && r.IsGroup && r.RepliedBySender);
                Assert.False(r.Notice || r.CompleteFlag || r.Closed || r.ResponseRequired || r.RepliedByRec);
                Assert.Equal(1, r.Status);
            }
            // Exactly one shared notes row exists per link. Its text starts NULL, and GetThread
            // reports that as "".
            Assert.Equal(1, Convert.ToInt32(Sql("SELECT COUNT(*) FROM ToDoNotes WHERE LinkIdKey = @p0", link)));
            Assert.Equal("", _store.GetThread(rows[0]));                    // the notes row starts out NULL
            // An id that matches no row gives null rather than throwing.
            Assert.Null(_store.GetTask(-1));
        }

        [Fact]
        public void CreateTask_WithNobodyButTheSender_IsOneNoticeRowToYourself()
        {
            string subject = Tag();
            // The sender appears among the recipients again with other spacing and case, and the
            // blank is dropped. The result is one self-addressed notice row.
            int link = Send("ben", subject, "", " Ben ");

            TaskRecord row = Rows(link).Single();
            Assert.Equal(link, row.IdKey);
            Assert.Equal("BEN", row.RecName);
            Assert.True(row.IsSelfTask && row.Notice && row.New);
            Assert.Equal("BEN;", row.Recipients);
            Assert.False(row.IsGroup);
            // Without a GroupName the Group column reads "None".
            Assert.Equal("None", row.Group);
        }

        [Fact]
        public void ActiveLists_HoldOpenTasksForSenderAndRecipient_CompleteMovesTheWholeConversationToCompleted()
        {
            string subject = Tag();
            // Set one minute back, and later compared with a further second of slack, so clock
            // differences between this machine and the database do not fail the date checks.
            DateTime since = DateTime.Now.AddMinutes(-1);
            int link = Send("ANNA", subject, "BEN", "CARL");
            Func<IEnumerable<TaskRecord>, int> mine = rows => rows.Count(r => r.Subject == subject);

            // The sender's list holds every copy they sent, which is two here. A recipient sees
            // only their own copy, and an uninvolved user sees none.
            Assert.Equal(2, mine(_store.GetActiveTasks("anna")));
            Assert.Equal(1, mine(_store.GetActiveTasks(" ben")));
            Assert.Equal(0, mine(_store.GetActiveTasks("ADMIN")));
            Assert.Equal(2, mine(_store.GetAllActiveTasks()));
            Assert.Equal(0, mine(_store.GetCompletedTasks("ANNA", since)));

            // Completing through any single copy closes every row on the link. The trimmed note
            // becomes one thread entry.
            _store.Complete(Row(link, "CARL"), "ANNA", " All done ");

            foreach (TaskRecord r in Rows(link))
            {
                Assert.True(r.CompleteFlag && r.Closed);
                Assert.False(r.New || r.RepliedByRec || r.RepliedBySender);
                Assert.Equal(5, r.Status);
                Assert.True(r.CompletedDate >= since.AddSeconds(-1) && r.ReplyDate >= since.AddSeconds(-1));
            }
            string[] thread = Thread(link);
            // Two pieces: the single entry and the empty piece after the final CR LF.
            Assert.Equal(2, thread.Length);
            AssertEntry(thread[0], "ANNA", "All done");
            Assert.Equal(0, mine(_store.GetActiveTasks("ANNA")));
            Assert.Equal(0, mine(_store.GetAllActiveTasks()));
            Assert.Equal(1, mine(_store.GetCompletedTasks("CARL", since)));
            // Completed lists include only rows whose CompletedDate is at or after the given time,
            // so a time an hour ahead returns nothing.
            Assert.Equal(0, mine(_store.GetCompletedTasks("CARL", DateTime.Now.AddHours(1))));
            Assert.Equal(2, mine(_store.GetAllCompletedSince(since)));
            Assert.Equal(0, mine(_store.GetAllCompletedSince(DateTime.Now.AddHours(1))));

            int quiet = Send("ANNA", Tag(), "BEN");
            _store.Complete(_store.GetTask(quiet), "ANNA", "  ");
            Assert.True(_store.GetTask(quiet).CompleteFlag);
            Assert.Equal("", _store.GetThread(_store.GetTask(quiet)));      // a blank note logs nothing
        }

        [Fact]
        public void GetPartyTasks_MatchesThePartyKeyOrALegacyRowsTypeAndNumber()
        {
            // An eight-digit random number keeps this test's party key and legacy TransNumber
            // apart from rows left by other runs.
            string number = new Random().Next(10000000, 99999999).ToString();
            string subject = Tag();
            int keyed = _store.CreateTask(new NewTask
            {
                Sender = "ANNA", Subject = subject, TargetDate = Target, CustSupNum = "CUST/" + number, Recipients = { "BEN" }
            });
            // Legacy rows whose CustSupNum is NULL or blank are matched by Type and TransNumber. A
            // row keyed to a different party is excluded even though its type and number match.
            int legacyCustomer = InsertLegacy("ANNA", "BEN", subject, "CUSTOMER", number, null, null);
            int legacyBlankKey = InsertLegacy("ANNA", "BEN", subject, "CUSTOMER", number, "  ", null);
            int legacySupplier = InsertLegacy("ANNA", "BEN", subject, "SUPPLIER", number, null, null);
            InsertLegacy("ANNA", "BEN", subject, "CUSTOMER", number, "CUST/1", null);   // keyed to another party

            // The party number is passed padded and the comparison ignores order. The "CUST"
            // prefix matches the keyed row and both unkeyed CUSTOMER rows.
            Assert.Equal(new[] { keyed, legacyCustomer, legacyBlankKey }.OrderBy(i => i),
                _store.GetPartyTasks("CUST", " " + number + " ").Select(r => r.IdKey).OrderBy(i => i));
            // The "SUP" prefix selects only the legacy SUPPLIER row with the same number.
            Assert.Equal(new[] { legacySupplier }, _store.GetPartyTasks("SUP", number).Select(r => r.IdKey));
        }

        [Fact]
        public void LegacyRow_IsActiveWithANullFlag_KeepsItsThreadInCompletedNotes_UntilAddRecipientsLinksIt()
        {
            string subject = Tag();
            int id = InsertLegacy("ANNA", "BEN", subject, "", "", null, "Old thread line");

            // A NULL CompleteFlag still counts as open, so the legacy row shows in the recipient's
            // active list.
            TaskRecord listed = _store.GetActiveTasks("BEN").Single(r => r.Subject == subject);
            Assert.True(listed.IsLegacy);
            Assert.Equal("", _store.GetThread(listed));                     // list columns carry no CompletedNotes
            TaskRecord full = _store.GetConversation(listed).Single();
            Assert.Equal("ANNA;BEN;", full.Recipients);
            Assert.Equal("Old thread line", _store.GetThread(full));

            // On an unlinked row the new entry is written in front of the CompletedNotes text, and
            // the old line is kept after it.
            _store.LogToThread(full, "ben", "Checked");
            string[] thread = _store.GetThread(_store.GetTask(id)).Split(new[] { "\r\n" }, StringSplitOptions.None);
            AssertEntry(thread[0], "BEN", "Checked");
            Assert.Equal("Old thread line", thread[1]);

            // AddRecipients returns only the names it actually added, upper-cased.
            Assert.Equal(new[] { "CARL" }, _store.AddRecipients(_store.GetTask(id), "ANNA", new[] { "carl" }));
            List<TaskRecord> rows = Rows(id);
            // Adding a recipient links the legacy row to itself, using its own id as the link, and
            // the new row joins the same link.
            Assert.Equal(new[] { id, id }, rows.Select(r => r.LinkIDKey));
            Assert.Equal(new[] { "BEN", "CARL" }, rows.Select(r => r.RecName));
            Assert.All(rows, r => Assert.Equal("ANNA;BEN;CARL;", r.Recipients));
            thread = Thread(id);                                            // now the shared notes row, seeded from the old text
            AssertEntry(thread[0], "ANNA", "Recipient Added: CARL");
            AssertEntry(thread[1], "BEN", "Checked");
            Assert.Equal("Old thread line", thread[2]);
        }

        // ------------------------------------------------------------------ conversation actions

        [Fact]
        public void MarkRead_OnlyTheRecipientClearsNew_StatusOneBecomesTwo()
        {
            int link = Send("ANNA", Tag(), "BEN", "CARL");

            // A call from someone other than the row's recipient leaves New set. The recipient's
            // own call matches after trimming and ignoring case.
            _store.MarkRead(Row(link, "BEN"), "ANNA");
            Assert.True(Row(link, "BEN").New);
            _store.MarkRead(Row(link, "BEN"), " ben");
            Assert.False(Row(link, "BEN").New);
            Assert.Equal(2, Row(link, "BEN").Status);
            Assert.True(Row(link, "CARL").New);
            Assert.Equal(1, Row(link, "CARL").Status);
        }

        [Fact]
        public void ReplyToAll_GoesIntoTheSharedThread_ARecipientsReplyTurnsOnlyTheirRow_TheSendersTurnsEveryCopy()
        {
            int link = Send("ANNA", Tag(), "BEN", "CARL");

            // A recipient's reply gives that row the recipient's turn and status 4, and marks it
            // read. Other copies keep the sender's turn and stay unread.
            _store.ReplyToAll(Row(link, "BEN"), "ben", " Price is fine ");
            TaskRecord ben = Row(link, "BEN"), carl = Row(link, "CARL");
            Assert.True(ben.RepliedByRec && !ben.RepliedBySender && !ben.New && ben.ReplyDate.HasValue);
            Assert.Equal(4, ben.Status);
            Assert.True(!carl.RepliedByRec && carl.RepliedBySender && carl.New);
            Assert.Equal(1, carl.Status);

            // The sender replies through another recipient's copy, and every row still flips back
            // to the sender's turn.
            _store.ReplyToAll(Row(link, "CARL"), "ANNA", "Order it");
            foreach (TaskRecord r in Rows(link))
            {
                Assert.True(r.RepliedBySender && !r.RepliedByRec);
                Assert.Equal(1, r.Status);                                   // open again, not the completed 5
            }
            Assert.True(Row(link, "CARL").New);                              // still unread for the recipient
            string[] thread = Thread(link);
            // Newest entry first, then the earlier reply, then the empty piece after the trailing
            // CR LF.
            Assert.Equal(3, thread.Length);
            AssertEntry(thread[0], "ANNA", "Order it");
            AssertEntry(thread[1], "BEN", "Price is fine");
            Assert.Equal("", thread[2]);
        }

        [Fact]
        public void ReplyPrivately_WritesOnlyThatRowsPersonalNotes_AndTurnsOnlyThatRow()
        {
            int link = Send("ANNA", Tag(), "BEN", "CARL");

            // Private replies prepend to PersonalNotes on that row only. The second call comes
            // from the recipient, so the row ends with status 4.
            _store.ReplyPrivately(Row(link, "BEN"), "ANNA", "Just for you");
            _store.ReplyPrivately(Row(link, "BEN"), "BEN", "Thanks");

            TaskRecord ben = Row(link, "BEN"), carl = Row(link, "CARL");
            string[] notes = ben.PersonalNotes.Split(new[] { "\r\n" }, StringSplitOptions.None);
            // Two entries, newest first, plus the trailing empty piece.
            Assert.Equal(3, notes.Length);
            AssertEntry(notes[0], "BEN", "Thanks");
            AssertEntry(notes[1], "ANNA", "Just for you");
            Assert.Equal(4, ben.Status);
            Assert.Equal("", carl.PersonalNotes);
            Assert.Equal(1, carl.Status);
            // Private replies never touch the shared thread.
            Assert.Equal("", _store.GetThread(ben));
        }

        [Fact]
        public void LogToThread_AddsAnEntryAndLeavesTurnAndStatus()
        {
            int link = Send("ANNA", Tag(), "BEN");

            // A log entry is added to the thread only. Turn, read state and status are left as the
            // send set them.
            _store.LogToThread(Row(link, "BEN"), "BEN", "SMS sent: on our way");

            AssertEntry(Thread(link)[0], "BEN", "SMS sent: on our way");
            TaskRecord row = Row(link, "BEN");
            Assert.True(row.New && row.RepliedBySender && !row.RepliedByRec);
            Assert.Equal(1, row.Status);
        }

        [Fact]
        public void CloseMyCopy_ClosesOnlyThatRow_WithTheDefaultNote_AndTheSendersLaterPostLeavesItClosed()
        {
            int link = Send("ANNA", Tag(), "BEN", "CARL");

            // A blank note is replaced by "REPLIED AND CLOSED" in that row's personal notes. Only
            // the closing recipient's row is affected.
            _store.CloseMyCopy(Row(link, "CARL"), "carl", "  ");

            TaskRecord carl = Row(link, "CARL");
            Assert.True(carl.Closed && carl.ClosedByRec && carl.RepliedByRec && !carl.ClosedBySender && !carl.New);
            Assert.Equal(4, carl.Status);
            AssertEntry(carl.PersonalNotes.Split(new[] { "\r\n" }, StringSplitOptions.None)[0], "CARL", "REPLIED AND CLOSED");
            Assert.False(Row(link, "BEN").Closed);
            Assert.Equal("", _store.GetThread(carl));

            // The sender's later post resets open copies to status 1, while the closed copy keeps
            // status 4 and stays closed.
            _store.ReplyToAll(Row(link, "BEN"), "ANNA", "Anyone?");
            Assert.Equal(1, Row(link, "BEN").Status);
            Assert.Equal(4, Row(link, "CARL").Status);
            Assert.True(Row(link, "CARL").Closed);
        }

        [Fact]
        public void ChangeTargetDate_MovesEveryRowToTheDay_AndLogsBothDates()
        {
            int link = Send("ANNA", Tag(), "BEN", "CARL");
            // Carries a time of day so the check can show that only the date part is stored.
            DateTime moved = new DateTime(2030, 2, 3, 15, 45, 0);

            _store.ChangeTargetDate(Row(link, "CARL"), "ANNA", moved);

            Assert.All(Rows(link), r => Assert.Equal(moved.Date, r.TargetDate));
            // Both dates appear in the current culture's short date format.
            AssertEntry(Thread(link)[0], "ANNA", "Target date changed from " + Target.ToString("d") + " to " + moved.ToString("d"));
        }

        [Fact]
        public void UpdateDetails_ChangesEveryRow_LogsOnlyAPriorityChange_AndIsASendersPost()
        {
            string subject = Tag();
            int link = Send("ANNA", subject, "BEN", "CARL");

            // A null target date keeps the stored date. The priority is trimmed, and every row
            // takes the new subject, notes and priority.
            _store.UpdateDetails(Row(link, "BEN"), "ANNA", subject + " v2", "New notes", null, " Urgent ");
            foreach (TaskRecord r in Rows(link))
            {
                Assert.Equal(new[] { subject + " v2", "New notes", "Urgent" }, new[] { r.Subject, r.Notes, r.Priority });
                Assert.Equal(Target, r.TargetDate);                          // no date given keeps the stored one
                Assert.Equal(1, r.Status);
            }
            string[] thread = Thread(link);
            Assert.Equal(2, thread.Length);
            // Only the priority change is logged, so the thread holds one entry plus the trailing
            // empty piece.
            AssertEntry(thread[0], "ANNA", "Changed Task to : Urgent");

            // A blank subject is stored as "None". The new priority differs only in case, and the
            // thread stays at two pieces, so that change logs nothing.
            _store.UpdateDetails(Row(link, "BEN"), "ANNA", " ", "", new DateTime(2031, 3, 4), "urgent");
            Assert.All(Rows(link), r => Assert.Equal(new DateTime(2031, 3, 4), r.TargetDate));
            Assert.All(Rows(link), r => Assert.Equal("None", r.Subject));
            Assert.Equal(2, Thread(link).Length);                            // the same priority logs nothing
        }

        [Fact]
        public void AddRecipients_GivesEachNewNameARowOnTheLink_SkippingTheSenderAndPeopleAlreadyIn()
        {
            string subject = Tag();
            int link = Send("ANNA", subject, "BEN");

            // Padding, case, the sender's own name, an existing recipient, a blank and a duplicate
            // are all filtered out, which leaves a single addition.
            Assert.Equal(new[] { "CARL" }, _store.AddRecipients(Row(link, "BEN"), "ANNA", new[] { " carl", "BEN", "anna", "", "CARL" }));
            List<TaskRecord> rows = Rows(link);
            Assert.Equal(new[] { "BEN", "CARL" }, rows.Select(r => r.RecName));
            TaskRecord carl = rows[1];
            Assert.Equal(link, carl.LinkIDKey);
            // The added row copies subject, priority, target date and notes from the conversation,
            // and arrives unread as a normal task, not a notice.
            Assert.Equal(new object[] { subject, "Follow up", Target, "Task notes" },
                new object[] { carl.Subject, carl.Priority, carl.TargetDate, carl.Notes });
            Assert.True(carl.New && !carl.Notice);
            Assert.All(rows, r => Assert.Equal("ANNA;BEN;CARL;", r.Recipients));
            AssertEntry(Thread(link)[0], "ANNA", "Recipient Added: CARL");

            // Adding someone already in returns an empty list and creates no row.
            Assert.Empty(_store.AddRecipients(Row(link, "BEN"), "ANNA", new[] { "carl" }));
            Assert.Equal(2, Rows(link).Count);
        }

        [Fact]
        public void AddRecipients_ALoneSelfTaskHandsItsRowToTheFirstNewName()
        {
            int link = Send("ANNA", Tag());

            // The sender's lone self row is handed to the first new name. It keeps the root id,
            // loses its notice flag and becomes an unread status-1 task, and the second name gets
            // a fresh row.
            Assert.Equal(new[] { "BEN", "CARL" }, _store.AddRecipients(_store.GetTask(link), "anna", new[] { "ben", "carl" }));

            List<TaskRecord> rows = Rows(link);
            Assert.Equal(new[] { "BEN", "CARL" }, rows.Select(r => r.RecName));
            Assert.Equal(link, rows[0].IdKey);
            Assert.True(!rows[0].Notice && rows[0].New && rows[0].RepliedBySender);
            Assert.Equal(1, rows[0].Status);
            Assert.All(rows, r => Assert.Equal("ANNA;BEN;CARL;", r.Recipients));
            string[] thread = Thread(link);
            // Two "Recipient Added" entries plus the empty piece. Contains is used because the
            // order of the two entries is not checked.
            Assert.Equal(3, thread.Length);
            Assert.Contains(thread, l => l.EndsWith("ANNA : Recipient Added: BEN"));
            Assert.Contains(thread, l => l.EndsWith("ANNA : Recipient Added: CARL"));
        }

        // ------------------------------------------------------------------ attachments

        [Fact]
        public void Attachments_BelongToTheConversation_AddReadAndRemoveAreLoggedInTheThread()
        {
            int link = Send("ANNA", Tag(), "BEN", "CARL");
            int other = Send("ANNA", Tag(), "BEN");
            // Eight arbitrary bytes, including 0 and 255, so the stored data must round-trip byte
            // for byte.
            byte[] data = { 37, 80, 68, 70, 0, 255, 1, 2 };

            // The directory is dropped and ':' and '?' become '_'. The content type follows the
            // extension, and the adding user is stored in upper case.
            int id = _store.AddAttachment(Row(link, "BEN"), "ben", @"C:\scans\pri:ce?.pdf", data);

            // Attachments hang off the link, so a file added through one copy is listed through
            // another.
            TaskAttachment file = _store.GetAttachments(Row(link, "CARL")).Single();
            Assert.Equal(id, file.Id);
            Assert.Equal(link, file.LinkIdKey);
            Assert.Equal(new[] { "pri_ce_.pdf", "application/pdf", "BEN" }, new[] { file.FileName, file.ContentType, file.AddedBy });
            Assert.Equal(8, file.FileSize);
            // Five minutes of slack allows for a clock difference between this machine and the
            // database server.
            Assert.True(Math.Abs((DateTime.Now - file.AddedDate).TotalMinutes) < 5);
            Assert.Equal(data, _store.GetAttachmentData(id));
            AssertEntry(Thread(link)[0], "BEN", "Attached pri_ce_.pdf (8 bytes)");

            // The file's link does not match this conversation, so nothing is removed.
            _store.RemoveAttachment(_store.GetTask(other), file, "ANNA");   // another conversation's file: nothing goes
            Assert.Single(_store.GetAttachments(Row(link, "BEN")));

            _store.RemoveAttachment(Row(link, "CARL"), file, "ANNA");
            Assert.Empty(_store.GetAttachments(Row(link, "BEN")));
            // Once removed, the data lookup by id gives null.
            Assert.Null(_store.GetAttachmentData(id));
            AssertEntry(Thread(link)[0], "ANNA", "Removed attachment pri_ce_.pdf");
        }

        [Fact]
        public void AddAttachment_RefusedByTheRules_ThrowsWithTheProblemAndStoresNothing()
        {
            int link = Send("ANNA", Tag(), "BEN");

            // The error names the sanitized file, with '|' replaced by '_'. Both empty and null
            // data are refused.
            Assert.Contains("\"a_b.txt\" is empty", Assert.Throws<InvalidOperationException>(
                () => _store.AddAttachment(_store.GetTask(link), "ANNA", "a|b.txt", new byte[0])).Message);
            Assert.Throws<InvalidOperationException>(() => _store.AddAttachment(_store.GetTask(link), "ANNA", "x.txt", null));

            Assert.Empty(_store.GetAttachments(_store.GetTask(link)));
            // A refused attachment leaves no file and no thread entry.
            Assert.Equal("", _store.GetThread(_store.GetTask(link)));
        }

        // ------------------------------------------------------------------ templates

        [Fact]
        public void Templates_SaveWithNextRun_ListOwnAndShared_Delete()
        {
            string name = Tag();
            // The owner is given in lower case and DueInDays is negative. Both are normalised on
            // save: upper case and 0.
            var own = new TaskTemplate { Name = name + " own", Owner = "anna", Recipients = "U:BEN", TaskCode = "Quote",
                Subject = "Weekly stock", Notes = "Count", DueInDays = -3, Repeat = TaskRepeat.Weekly, RepeatDay = 3, Active = true };
            var shared = new TaskTemplate { Name = name + " shared", Owner = "BEN", Shared = true, Repeat = TaskRepeat.None,
                NextRun = new DateTime(2030, 1, 1), Active = true };
            try
            {
                // RepeatDay follows DayOfWeek numbering, so 3 is Wednesday. The run time is 07:00
                // and the save happens at 09:00, so this week's run has passed and NextRun lands a
                // week later on 22 May.
                int id = _store.SaveTemplate(own, new DateTime(2030, 5, 15, 9, 0, 0));   // a Wednesday after the run time
                _store.SaveTemplate(shared, new DateTime(2030, 5, 15, 9, 0, 0));

                Assert.Equal(id, own.Id);
                TaskTemplate stored = _store.GetTemplate(id);
                Assert.Equal(new DateTime(2030, 5, 22, 7, 0, 0), own.NextRun);
                Assert.Equal(own.NextRun, stored.NextRun);
                Assert.Equal(new object[] { "ANNA", "U:BEN", "Quote", "Weekly stock", "Count", 0, TaskRepeat.Weekly, 3, false, true },
                    new object[] { stored.Owner, stored.Recipients, stored.TaskCode, stored.Subject, stored.Notes, stored.DueInDays,
                        stored.Repeat, stored.RepeatDay, stored.Shared, stored.Active });
                // With no repeat, NextRun is stored as null even though the object had one set.
                Assert.Null(_store.GetTemplate(shared.Id).NextRun);        // no repeat, no run

                // The owner sees their own template and shared ones. Another user sees only the
                // shared template.
                Assert.Equal(new[] { own.Id, shared.Id }, _store.GetTemplates("ANNA").Where(t => t.Name.StartsWith(name)).Select(t => t.Id));
                Assert.Equal(new[] { shared.Id }, _store.GetTemplates("carl").Where(t => t.Name.StartsWith(name)).Select(t => t.Id));

                // A rename keeps the stored plan, even from a copy read before a run moved it on; a new day
                // plans afresh from now. The owner never changes.
                own.Name = name + " own 2";
                // A stale NextRun and a new owner on the object are both ignored on save. The
                // stored plan and owner stay.
                own.NextRun = new DateTime(2030, 5, 8, 7, 0, 0);
                own.Owner = "CARL";
                _store.SaveTemplate(own, new DateTime(2030, 6, 3, 9, 0, 0));
                Assert.Equal(new DateTime(2030, 5, 22, 7, 0, 0), _store.GetTemplate(id).NextRun);
                Assert.Equal("ANNA", _store.GetTemplate(id).Owner);
                // Changing the day re-plans from the given time. Monday 3 June at 09:00 with
                // RepeatDay 5 gives Friday 7 June at 07:00.
                own.RepeatDay = 5;
                _store.SaveTemplate(own, new DateTime(2030, 6, 3, 9, 0, 0));
                Assert.Equal(new DateTime(2030, 6, 7, 7, 0, 0), _store.GetTemplate(id).NextRun);

                _store.DeleteTemplate(id);
                Assert.Null(_store.GetTemplate(id));
                Assert.DoesNotContain(_store.GetTemplates("ANNA"), t => t.Id == id);
            }
            finally
            {
                // Runs even after a failure. The body has already deleted own, so deleting an id
                // that is already gone must not throw.
                _store.DeleteTemplate(own.Id);
                _store.DeleteTemplate(shared.Id);
            }
        }

        [Fact]
        public void RunDueTemplates_SendsOneTaskPerPlannedRun_ToUsersAndGroupMembers()
        {
            string name = Tag();
            // Recipients are "U:" users and "G:" groups. The owner is the sender, so "U:ADMIN"
            // gets no row, and the group's members join the named user.
            var t = new TaskTemplate { Name = name, Owner = "ADMIN", Recipients = "U:anna;G:Workshop;U:ADMIN", TaskCode = "Follow up",
                Notes = "From a template", ResponseRequired = true, DueInDays = 2, Repeat = TaskRepeat.Daily, Active = true };
            try
            {
                // Saved at 08:00, after the 07:00 run time, so the first daily run is planned for
                // the next day at 07:00.
                _store.SaveTemplate(t, new DateTime(2020, 1, 6, 8, 0, 0));
                Assert.Equal(new DateTime(2020, 1, 7, 7, 0, 0), t.NextRun);
                // Tasks sent from a template take the template name as their subject, which picks
                // out this test's ids.
                Func<List<int>, List<int>> mine = ids => ids.Where(i => _store.GetTask(i).Subject == name).ToList();

                Assert.Empty(mine(_store.RunDueTemplates(new DateTime(2020, 1, 7, 6, 0, 0))));          // not due yet
                int first = mine(_store.RunDueTemplates(new DateTime(2020, 1, 7, 9, 0, 0))).Single();
                // The first run moved NextRun to the next day, so running again at the same moment
                // sends nothing.
                Assert.Empty(mine(_store.RunDueTemplates(new DateTime(2020, 1, 7, 9, 0, 0))));          // that run is done

                List<TaskRecord> rows = Rows(first);
                Assert.Equal(new[] { "ANNA", "BEN", "CARL" }, rows.Select(r => r.RecName).OrderBy(n => n));
                foreach (TaskRecord r in rows)
                {
                    Assert.Equal(new[] { "ADMIN", "Follow up", "From a template", "Workshop" }, new[] { r.SenderName, r.Priority, r.Notes, r.Group });
                    // 7 January plus DueInDays 2 gives 9 January.
                    Assert.Equal(new DateTime(2020, 1, 9), r.TargetDate);                  // the planned day plus DueInDays
                    Assert.True(r.ResponseRequired && r.IsGroup);
                }
                TaskTemplate stored = _store.GetTemplate(t.Id);
                // NextRun moves one step from the planned run, and LastRun records the time
                // actually passed in.
                Assert.Equal(new DateTime(2020, 1, 8, 7, 0, 0), stored.NextRun);
                Assert.Equal(new DateTime(2020, 1, 7, 9, 0, 0), stored.LastRun);

                // Three missed days give one task, dated by the run that was planned.
                int late = mine(_store.RunDueTemplates(new DateTime(2020, 1, 10, 9, 0, 0))).Single();
                // The planned 8 January plus 2 gives 10 January. NextRun then skips the missed
                // days to the next 07:00 after now.
                Assert.Equal(new DateTime(2020, 1, 10), _store.GetTask(late).TargetDate);
                Assert.Equal(new DateTime(2020, 1, 11, 7, 0, 0), _store.GetTemplate(t.Id).NextRun);

                // A paused template is not run, and deleting it leaves its tasks.
                TaskTemplate paused = _store.GetTemplate(t.Id);
                paused.Active = false;
                // Saving with Active false pauses the template, so it is skipped even though a run
                // is overdue.
                _store.SaveTemplate(paused, new DateTime(2020, 1, 10, 9, 0, 0));
                Assert.Empty(mine(_store.RunDueTemplates(new DateTime(2020, 1, 12, 9, 0, 0))));
                _store.DeleteTemplate(t.Id);
                // Deleting the template does not touch tasks it already sent.
                Assert.NotNull(_store.GetTask(first));
            }
            finally
            {
                _store.DeleteTemplate(t.Id);
            }
        }

        // ------------------------------------------------------------------ look-ups and the customer's notes

        [Fact]
        public void LookUps_ActiveUsers_ActiveTaskCodes_Groups_AndTheirMembers()
        {
            // Only active users are listed, sorted without regard to case.
            List<string> users = _store.GetUsers();
            Assert.Subset(new HashSet<string>(users), new HashSet<string> { "ADMIN", "ANNA", "BEN", "CARL" });
            Assert.DoesNotContain("OLDIE", users);
            Assert.Equal(users.OrderBy(u => u, StringComparer.OrdinalIgnoreCase), users);

            List<string> codes = _store.GetTaskCodes();
            Assert.Subset(new HashSet<string>(codes), new HashSet<string> { "Call back", "Follow up", "Quote", "Urgent" });
            Assert.DoesNotContain("Old code", codes);
            Assert.DoesNotContain("Cash", codes);

            Assert.Subset(new HashSet<string>(_store.GetGroups()), new HashSet<string> { "Sales", "Workshop" });
            List<string> workshop = _store.GetGroupMembers("Workshop");
            Assert.Subset(new HashSet<string>(workshop), new HashSet<string> { "BEN", "CARL" });
            Assert.DoesNotContain("ANNA", workshop);
            // A null group name gives an empty list rather than an error.
            Assert.Empty(_store.GetGroupMembers(null));
        }

        /// <summary>
        /// Each case gives a document type, its number and the customer whose notes should gain the
        /// line. Null means no customer gets it. The cases include a lowercase type with a trailing
        /// space, an unknown document and a type the log ignores.
        /// </summary>
        [Theory]
        [InlineData("QUOTATION", "Q1001", "200")]
        [InlineData("invoice ", "1001", "100")]
        [InlineData("CREDIT NOTE", "CN1001", "200")]
        [InlineData("JOBCARD", "JC1001", "100")]
        [InlineData("GARRAFEN ARMED", "GA1001", "100")]
        [InlineData("CUSTOMER", "200", "200")]
        [InlineData("QUOTATION", "Q9999", null)]        // no such document
        [InlineData("SUPPLIER", "100", null)]           // a type the customer notes do not log
        public void CustomerNotesLog_AppendsAStampedLineToTheDocumentsCustomer(string type, string number, string customer)
        {
            string note = Tag();

            // The number and note are padded and the user is lower case. The logged line shows
            // them trimmed and upper-cased.
            CustomerNotesLog.Add(new TaskRecord { Type = type, TransNumber = " " + number }, "anna", "  " + note + " ");

            // Both customers are checked so the note must land on the expected one only.
            foreach (string cust in new[] { "100", "200" })
            {
                string notes = CustomerNotes(cust);
                // The line is appended after a newline as "<stamp>: FROM TASK: (<number>) USER :
                // <note>".
                if (cust == customer)
                    Assert.Matches(@"\n[^\n]+: FROM TASK: \(" + number + @"\) ANNA : " + note + @"(\n|$)", notes);
                else
                    Assert.DoesNotContain(note, notes);
            }
        }
    }
}
