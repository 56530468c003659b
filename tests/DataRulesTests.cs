/*
 * Tests the pure task rules without a database or window: recurring run times, recipient token
 * strings, turning a template into a NewTask, who may edit or remove, and how task rows become
 * board columns, calendar entries and a party timeline. They also cover the attachment checks for
 * size, file name and runnable type. Each test builds its rows or values in memory and checks only
 * what the static methods return. Every date-dependent call gets the fixed Today, a Wednesday,
 * instead of the clock, so the overdue, weekday and "today or later" outcomes do not change with
 * the day the suite runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PriteMex.Data;
using Xunit;

namespace PriteMex.Tests
{
    public class DataRulesTests
    {
        /// <summary>
        /// Passed to TaskListItem, CalendarEntries, PartyTimeline and IsValidNewTargetDate as
        /// "now", so their overdue and past-date checks never read the system clock.
        /// </summary>
        private static readonly DateTime Today = new DateTime(2024, 5, 15);

        /// <summary>
        /// Invariant culture makes the "yyyy-MM-dd HH:mm" strings of the test data parse the same
        /// under any machine locale.
        /// </summary>
        private static DateTime At(string text)
        {
            return DateTime.Parse(text, CultureInfo.InvariantCulture);
        }

        // ----------------------------------------------------------- schedules

        [Theory]
        [InlineData(TaskRepeat.Daily, null, "2024-05-15 06:59", "2024-05-15 07:00")]
        [InlineData(TaskRepeat.Daily, null, "2024-05-15 07:00", "2024-05-16 07:00")]   // the same day after the run time
        [InlineData(TaskRepeat.Weekdays, null, "2024-05-17 08:00", "2024-05-20 07:00")] // Friday -> Monday
        [InlineData(TaskRepeat.Weekdays, null, "2024-05-18 06:00", "2024-05-20 07:00")] // Saturday -> Monday
        [InlineData(TaskRepeat.Weekly, null, "2024-05-15 09:00", "2024-05-20 07:00")]   // no day -> Monday
        [InlineData(TaskRepeat.Weekly, 3, "2024-05-15 09:00", "2024-05-22 07:00")]      // Wednesday after the run
        [InlineData(TaskRepeat.Weekly, 0, "2024-05-15 09:00", "2024-05-19 07:00")]      // Sunday
        [InlineData(TaskRepeat.Monthly, 31, "2024-04-01 09:00", "2024-04-30 07:00")]    // clamped to a 30-day month
        [InlineData(TaskRepeat.Monthly, 31, "2024-01-31 08:00", "2024-02-29 07:00")]    // leap February
        [InlineData(TaskRepeat.Monthly, 30, "2023-01-31 08:00", "2023-02-28 07:00")]
        [InlineData(TaskRepeat.Monthly, 15, "2024-12-20 09:00", "2025-01-15 07:00")]    // across the year end
        [InlineData(TaskRepeat.None, null, "2024-05-15 09:00", null)]
        public void NextRun_IsTheFirstMatchingDayStrictlyAfterNow(TaskRepeat repeat, int? day, string now, string expected)
        {
            // The cases show how NextRun works: runs fall at 07:00, and a run at exactly now does
            // not count, so 07:00 on the same day moves to the next day. Weekdays skips Saturday
            // and Sunday, so Friday after the run gives Monday. Weekly day numbers follow
            // DayOfWeek (0 Sunday, 3 Wednesday), and no day means Monday. A Monthly day past the
            // month's end is clamped, so 31 gives the 30th of a 30-day month and the 29th of a
            // leap February. None gives null.
            Assert.Equal(expected == null ? (DateTime?)null : At(expected), TaskRecurrence.NextRun(repeat, day, At(now)));
        }

        // -------------------------------------------------------------- tokens

        [Fact]
        public void Tokens_SplitTrimmedAndJoinedBack_PrefixesSortPeopleFromGroups()
        {
            // Only ';' separates tokens, so the comma stays inside the group name. Blank segments
            // and the spaces around tokens are noise that must disappear.
            string stored = " U:ANN ; G:Sales, North;;U:BOB ";

            // SplitTokens trims each segment and drops the empty one, so five segments give three
            // tokens.
            Assert.Equal(new[] { "U:ANN", "G:Sales, North", "U:BOB" }, TaskRecurrence.SplitTokens(stored));
            // UserNames keeps the U: tokens with their prefix removed, in order. GroupNames does
            // the same with the G: tokens.
            Assert.Equal(new[] { "ANN", "BOB" }, TaskRecurrence.UserNames(stored));
            Assert.Equal(new[] { "Sales, North" }, TaskRecurrence.GroupNames(stored));
            // JoinTokens trims and drops empties before joining with a bare ';', so its output is
            // the normalised form that SplitTokens reads back unchanged.
            Assert.Equal("U:ANN;G:Sales, North;U:BOB", TaskRecurrence.JoinTokens(new[] { " U:ANN", "", "G:Sales, North", "U:BOB " }));
            // A null stored value yields an empty sequence rather than an exception.
            Assert.Empty(TaskRecurrence.SplitTokens(null));
        }

        [Fact]
        public void ToNewTask_OwnerSendsOnThePlannedDayPlusDueDays_NameStandsInForABlankSubject()
        {
            // The one-space Subject counts as blank. Recipients holds one user and two groups, and
            // the user token is not what ends up as the task's recipients.
            var t = new TaskTemplate
            {
                Name = "Stock count", Owner = "ANN", TaskCode = "STOCK", Subject = " ", Notes = "Count bay 4",
                ResponseRequired = true, DueInDays = 3, Recipients = "U:BOB;G:Stores;G:Office"
            };
            // The caller resolves recipients itself. Assert.Same below shows that ToNewTask keeps
            // this exact list instance instead of copying it or reading the U: tokens.
            var recipients = new List<string> { "BOB" };

            // Owner becomes Sender and TaskCode becomes Priority. TargetDate is the planned day's
            // date plus DueInDays with the 07:00 time dropped, so the 15th plus 3 gives midnight
            // on the 18th.
            NewTask task = TaskRecurrence.ToNewTask(t, recipients, At("2024-05-15 07:00"));

            Assert.Equal("ANN", task.Sender);
            Assert.Same(recipients, task.Recipients);
            Assert.Equal("STOCK", task.Priority);
            Assert.Equal(new DateTime(2024, 5, 18), task.TargetDate);
            Assert.Equal("Stock count", task.Subject);
            // GroupName takes the first G: token only, so "Office" is ignored.
            Assert.Equal("Stores", task.GroupName);

            // A negative DueInDays never puts the target before the planned day: -2 gives the
            // planned date itself, as if the days were zero.
            t.DueInDays = -2;
            t.Subject = "Weekly count";
            task = TaskRecurrence.ToNewTask(t, recipients, At("2024-05-15 07:00"));
            Assert.Equal(new DateTime(2024, 5, 15), task.TargetDate);
            Assert.Equal("Weekly count", task.Subject);
        }

        [Theory]
        [InlineData("ann ", false, true)]
        [InlineData("BOB", false, false)]
        [InlineData("BOB", true, true)]
        public void CanEdit_OwnerOrTaskSupervisor(string user, bool supervisor, bool expected)
        {
            // The owner match ignores case and surrounding spaces ("ann " matches "ANN").
            // Supervisor rights let any other user edit.
            Assert.Equal(expected, TaskRecurrence.CanEdit(new TaskTemplate { Owner = "ANN" }, user, supervisor));
        }

        // ------------------------------------------------- board and calendar

        private const string Me = "ME";

        /// <summary>
        /// 1 unread from ANN, overdue; 2 sent by me to BOB, his turn, due tomorrow; 3 my own copy of
        /// 2 (a sender copy); 4 closed; 5 info from ANN, no date; 6 between two other people.
        /// </summary>
        private static List<TaskRecord> ActiveRows()
        {
            // LinkIDKey groups the rows of one conversation. Row 3 shares link 2 with row 2 and
            // has sender equal to recipient, which is the shape FindSenderCopies picks out. Row 1
            // uses lower-case names, so it counts as received by Me only because the names are
            // compared without regard to case.
            return new List<TaskRecord>
            {
                new TaskRecord { IdKey = 1, LinkIDKey = 1, SenderName = "ann", RecName = "me", New = true, ResponseRequired = true,
                                 Subject = "Call back", TargetDate = Today.AddDays(-1) },
                new TaskRecord { IdKey = 2, LinkIDKey = 2, SenderName = Me, RecName = "BOB", RepliedBySender = true, ResponseRequired = true,
                                 Subject = "Quote", Type = "QUOTATION", TransNumber = "Q7", TargetDate = Today.AddDays(1).AddHours(15) },
                new TaskRecord { IdKey = 3, LinkIDKey = 2, SenderName = Me, RecName = Me, Notice = true, ResponseRequired = true,
                                 Subject = "Quote", TargetDate = Today.AddDays(1) },
                new TaskRecord { IdKey = 4, LinkIDKey = 4, SenderName = "ANN", RecName = Me, Closed = true, ResponseRequired = true,
                                 TargetDate = Today },
                new TaskRecord { IdKey = 5, LinkIDKey = 5, SenderName = "ANN", RecName = Me, ResponseRequired = false, Subject = "FYI" },
                new TaskRecord { IdKey = 6, LinkIDKey = 6, SenderName = "ANN", RecName = "BOB", ResponseRequired = true, TargetDate = Today },
            };
        }

        [Fact]
        public void Board_TakesTheOpenFolderRows_InTheKanbanColumns()
        {
            List<TaskRecord> rows = ActiveRows();

            // BoardRows needs the viewer and the sender copies found beforehand. TaskListItem then
            // derives each row's column from the viewer and the day. Rows 3 (sender copy), 4
            // (closed) and 6 (neither sender nor recipient is Me) are left out.
            var columns = TaskViews.BoardRows(rows, Me, TaskRules.FindSenderCopies(rows))
                .Select(r => new TaskListItem(r, Me, Today))
                .ToDictionary(i => i.IdKey, i => i.BoardColumn);

            // Row 1 stays in New although it is overdue. Row 2 was sent by Me and answered by the
            // sender, so it waits on the recipient. Row 5 needs no response, so it lands in Info.
            Assert.Equal(new Dictionary<int, string> { { 1, "New" }, { 2, "Waiting on others" }, { 5, "Info" } }, columns);
            Assert.Equal("My turn", TaskViews.BoardColumnFor(TaskState.MyTurn));
            var kanban = new[] { "New", "My turn", "Waiting on others", "Info" };
            // Closed and Completed map to names outside the four kanban columns, so such rows
            // would never show as a board column even if passed in.
            Assert.DoesNotContain(TaskViews.BoardColumnFor(TaskState.Closed), kanban);
            Assert.DoesNotContain(TaskViews.BoardColumnFor(TaskState.Completed), kanban);
        }

        [Fact]
        public void Calendar_TakesOpenRowsWithATargetDate_KindFromOverdueThenState_OnlyTheSenderMoves()
        {
            // Only open rows with a target date that belong to the viewer are kept. Row 3 is
            // excluded as a sender copy although it has a date, row 4 is closed, row 5 has no
            // date, and row 6 is not Me's.
            List<CalendarEntry> entries = TaskViews.CalendarEntries(ActiveRows(), Me, Today);

            Assert.Equal(new[] { 1, 2 }, entries.Select(e => e.IdKey));
            CalendarEntry unread = entries[0], sent = entries[1];
            // Overdue is checked before the state: row 1 is unread, yet its target of yesterday
            // makes it Overdue. Me only received it, so it cannot be moved.
            Assert.Equal(CalendarKind.Overdue, unread.Kind);
            Assert.False(unread.CanMove);
            Assert.Equal(CalendarKind.Waiting, sent.Kind);
            Assert.True(sent.CanMove);
            // Start is the date part of the target, so tomorrow at 15:00 becomes midnight
            // tomorrow.
            Assert.Equal(Today.AddDays(1), sent.Start);
            Assert.Equal("Quote", sent.Subject);
            // The description names the recipient and joins Type and TransNumber with a space.
            Assert.Contains("to BOB", sent.Description);
            Assert.Contains("QUOTATION Q7", sent.Description);
        }

        [Theory]
        [InlineData("2024-05-15 00:00", true)]
        [InlineData("2024-05-20 00:00", true)]
        [InlineData("2024-05-14 23:59", false)]
        public void NewTargetDate_IsTodayOrLater(string newDate, bool expected)
        {
            // Now is 16:00 today, yet midnight today is accepted, so only the dates are compared.
            // One minute before midnight falls on the previous day and is refused.
            Assert.Equal(expected, TaskViews.IsValidNewTargetDate(At(newDate), Today.AddHours(16)));
        }

        // ------------------------------------------------------ party timeline

        [Fact]
        public void PartyTimeline_OneItemPerRowWithoutSenderCopies_DescribedWithoutAViewer()
        {
            // Row 11 is the sender copy of row 10: same link, sender equal to recipient, marked as
            // a notice. Row 10 carries a CompletedDate although it is still open.
            var rows = new List<TaskRecord>
            {
                new TaskRecord { IdKey = 10, LinkIDKey = 10, SenderName = "ANN", RecName = "BOB", New = true, RepliedBySender = true,
                                 ResponseRequired = true, Created = At("2024-03-15 10:30"), CompletedDate = At("2024-03-15 10:30"),
                                 TargetDate = Today.AddDays(-2) },
                new TaskRecord { IdKey = 11, LinkIDKey = 10, SenderName = "ANN", RecName = "ANN", Notice = true, ResponseRequired = true,
                                 Created = At("2024-03-15 10:30") },
                new TaskRecord { IdKey = 12, LinkIDKey = 12, SenderName = "BOB", RecName = "ANN", CompleteFlag = true, Closed = true,
                                 ResponseRequired = true, Created = At("2024-04-30 17:00"), CompletedDate = At("2024-05-02 09:00"),
                                 TargetDate = Today.AddDays(-9) },
                new TaskRecord { IdKey = 13, LinkIDKey = 13, SenderName = "BOB", RecName = "ANN", ClosedByRec = true,
                                 ResponseRequired = true, Created = At("2024-05-01 08:00") },
            };

            // PartyTimeline takes no viewer, so its Status wording names people instead of saying
            // "you".
            Dictionary<int, PartyTaskItem> items = TaskViews.PartyTimeline(rows, Today).ToDictionary(i => i.IdKey);

            // The sender copy, row 11, yields no item.
            Assert.Equal(new[] { 10, 12, 13 }, items.Keys.OrderBy(k => k));
            PartyTaskItem open = items[10], completed = items[12], closed = items[13];

            // Month is the first day of the month in which the row was Created.
            Assert.Equal(new DateTime(2024, 3, 1), open.Month);
            // CompletedDate is reported only for completed rows, so row 10's stored value is
            // hidden while it is open.
            Assert.Null(open.CompletedDate);
            // New gives Unread. The status names the recipient, and a target two days back on an
            // open row makes it overdue.
            Assert.Equal((int)TaskState.Unread, open.State);
            Assert.Equal("Waiting on BOB", open.Status);
            Assert.True(open.IsOpen && open.IsOverdue);

            // Month comes from Created (April), not from CompletedDate (May).
            Assert.Equal(new DateTime(2024, 4, 1), completed.Month);
            Assert.Equal(At("2024-05-02 09:00"), completed.CompletedDate);
            // CompleteFlag wins over Closed for state and status. A completed row is never open or
            // overdue, whatever its old target.
            Assert.Equal((int)TaskState.Completed, completed.State);
            Assert.Equal("Completed", completed.Status);
            Assert.False(completed.IsOpen || completed.IsOverdue);

            // ClosedByRec alone is enough for the Closed state.
            Assert.Equal((int)TaskState.Closed, closed.State);
            Assert.Equal("Closed", closed.Status);
        }

        // ------------------------------------------------------- attachments

        [Theory]
        [InlineData(0L)]
        [InlineData(TaskAttachmentRules.MaxFileSize + 1)]
        public void Problem_RefusesEmptyAndOversizedFiles_NamingTheFile(long size)
        {
            // The message quotes the file name, so the user can tell which of several files was
            // refused.
            Assert.Contains("\"scan.pdf\"", TaskAttachmentRules.Problem("scan.pdf", size));
        }

        [Theory]
        [InlineData(1L)]
        [InlineData(TaskAttachmentRules.MaxFileSize)]
        public void Problem_AcceptsFilesUpToTheLimit(long size)
        {
            // Null means acceptable. The allowed range is 1 to MaxFileSize bytes, both ends
            // included.
            Assert.Null(TaskAttachmentRules.Problem("scan.pdf", size));
        }

        [Theory]
        [InlineData(@"C:\scans\a:b?.pdf", "a_b_.pdf")]
        [InlineData("../up/report. . ", "report")]
        [InlineData("tab\there<|>.txt", "tab_here___.txt")]
        [InlineData("", "attachment")]
        [InlineData(null, "attachment")]
        public void SafeFileName_DropsFoldersAndCharactersWindowsRefuses(string name, string expected)
        {
            // The name keeps only its last segment after '\' or '/'. Characters that Windows
            // forbids (':', '?', '<', '|', '>', tab) become '_', and trailing dots and spaces are
            // trimmed, so "../up/report. . " becomes "report". A null or empty name falls back to
            // "attachment".
            Assert.Equal(expected, TaskAttachmentRules.SafeFileName(name));
        }

        [Fact]
        public void SafeFileName_ShortensLongNamesToTheColumnKeepingTheExtension()
        {
            // 300 x's plus ".pdf" is 304 characters. Cutting to 255 keeps the extension, leaving
            // 251 x's followed by ".pdf".
            string safe = TaskAttachmentRules.SafeFileName(new string('x', 300) + ".pdf");

            Assert.Equal(255, safe.Length);
            Assert.EndsWith("x.pdf", safe);
        }

        [Theory]
        [InlineData("setup.EXE", true)]
        [InlineData("tidy.ps1", true)]
        [InlineData("setup.exe. ", true)]   // Windows drops the trailing dot and space
        [InlineData("invoice.pdf", false)]
        [InlineData("README", false)]
        public void RunsWhenOpened_ProgramsAndScripts(string name, bool expected)
        {
            // The extension check ignores case and first trims trailing dots and spaces, as
            // Windows does. A name without an extension is not runnable.
            Assert.Equal(expected, TaskAttachmentRules.RunsWhenOpened(name));
        }

        [Theory]
        [InlineData(" ann", false, true)]
        [InlineData("BOB", false, false)]
        [InlineData("BOB", true, true)]
        public void CanRemove_OwnFileOrAnyWhenManaging(string user, bool canManage, bool expected)
        {
            // AddedBy is matched ignoring case and spaces. canManage allows removing anyone's
            // file.
            Assert.Equal(expected, TaskAttachmentRules.CanRemove(new TaskAttachment { AddedBy = "ANN" }, user, canManage));
        }

        [Fact]
        public void ScreenshotName_IsASafePngName()
        {
            // The name carries the date as yyyy-MM-dd, and SafeFileName must leave it unchanged,
            // so nothing in it may be a character that gets replaced.
            string name = TaskAttachmentRules.ScreenshotName(At("2024-05-15 13:45:09"));

            Assert.EndsWith(".png", name);
            Assert.Contains("2024-05-15", name);
            Assert.Equal(name, TaskAttachmentRules.SafeFileName(name));
        }
    }
}
