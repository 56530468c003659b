using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;

namespace PriteMex.Data
{
    /// <summary>
    /// Holds only a connection string, so one instance can serve many calls; each public call opens
    /// and disposes its own connections.
    /// </summary>
    public class TaskStore
    {
        /// <summary>
        /// Columns for list screens; they leave out the long text columns (Notes, CompletedNotes,
        /// Recipients, PersonalNotes) that AllColumns adds for single-task and conversation reads.
        /// </summary>
        private const string ListColumns =
            "IdKey, LinkIDKey, SenderName, RecName, [DateTime], Priority, TargetDate, CompletedDate, " +
            "[Type], TransNumber, [Name], CustSupNum, CompleteFlag, Closed, [New], Subject, Notice, " +
            "IsGroup, [Group], RepliedByRec, RepliedBySender, ReplyDate, ClosedByRec, ClosedBySender, " +
            "[Status], ResponseRequired";
        private const string AllColumns = ListColumns + ", Notes, CompletedNotes, Recipients, PersonalNotes";
        /// <summary>
        /// May be null, in which case Open falls back to
        /// MelvinixDataLib.DbConfig.MainConnectionString on every call.
        /// </summary>
        private readonly string _connectionString;
        private const string TemplateColumns =
            "Id, Name, Owner, Shared, Recipients, TaskCode, Subject, Notes, ResponseRequired, " +
            "DueInDays, [Repeat], RepeatDay, NextRun, LastRun, Active";

        public TaskStore() : this(null) { }
        public TaskStore(string connectionString) { _connectionString = connectionString; }

        /// <summary>
        /// Returns an already opened connection that the caller must dispose; every method here
        /// wraps it in a using block.
        /// </summary>
        private SqlConnection Open()
        {
            SqlConnection cn = new SqlConnection(_connectionString ?? MelvinixDataLib.DbConfig.MainConnectionString);
            cn.Open();
            return cn;
        }

        // --- queries ---

        public List<TaskRecord> GetActiveTasks(string user)
        {
            // A task appears here for both its sender and its recipient, newest first, until
            // CompleteFlag is set; a NULL CompleteFlag counts as not complete.
            return Query(
                "SELECT " + ListColumns + " FROM dbo.ToDoTable " +
                "WHERE Task = 1 AND ISNULL(CompleteFlag, 0) = 0 AND (SenderName = @u OR RecName = @u) " +
                "ORDER BY [DateTime] DESC",
                cmd => cmd.Parameters.Add("@u", SqlDbType.NVarChar, 50).Value = TaskNames.Normalize(user));
        }

        public List<TaskRecord> GetCompletedTasks(string user, DateTime since)
        {
            // Ordered by the last reply time, or by creation time when there has been no reply,
            // and capped at 2000 rows.
            return Query(
                "SELECT TOP 2000 " + ListColumns + " FROM dbo.ToDoTable " +
                "WHERE Task = 1 AND CompleteFlag = 1 AND (SenderName = @u OR RecName = @u) AND " +
                "ISNULL(ReplyDate, [DateTime]) >= @since ORDER BY ISNULL(ReplyDate, [DateTime]) DESC",
                cmd =>
                {
                    cmd.Parameters.Add("@u", SqlDbType.NVarChar, 50).Value = TaskNames.Normalize(user);
                    cmd.Parameters.Add("@since", SqlDbType.DateTime).Value = since;
                });
        }

        // Every person's active tasks, and everyone's tasks completed since a date.
        public List<TaskRecord> GetAllActiveTasks()
        {
            // No user or date filter and no row cap, so the result grows with every open task.
            return Query(
                "SELECT " + ListColumns + " FROM dbo.ToDoTable " +
                "WHERE Task = 1 AND ISNULL(CompleteFlag, 0) = 0", null);
        }

        public List<TaskRecord> GetAllCompletedSince(DateTime since)
        {
            // Unlike GetCompletedTasks, this filters on CompletedDate rather than on the reply
            // date, and rows with a NULL CompletedDate never match.
            return Query(
                "SELECT " + ListColumns + " FROM dbo.ToDoTable " +
                "WHERE Task = 1 AND CompleteFlag = 1 AND CompletedDate >= @since",
                cmd => cmd.Parameters.Add("@since", SqlDbType.DateTime).Value = since);
        }

        // Every task for a customer or supplier: rows carrying the party key, and legacy
        // rows that only carry Type/TransNumber with an empty key column.
        public List<TaskRecord> GetPartyTasks(string prefix, string number)
        {
            // Any prefix other than "SUP" is treated as a customer for the legacy match.
            string legacyType = prefix == "SUP" ? "SUPPLIER" : "CUSTOMER";
            return Query(
                "SELECT TOP 3000 " + ListColumns + " FROM dbo.ToDoTable " +
                "WHERE Task = 1 AND (CustSupNum = @key OR " +
                "(ISNULL(LTRIM(CustSupNum), '') = '' AND [Type] = @type AND TransNumber = @num)) " +
                "ORDER BY [DateTime] DESC",
                cmd =>
                {
                    // Example: prefix "SUP" and number " 123 " bind @key "SUP/123", @type
                    // "SUPPLIER" and @num "123"; a null number becomes the empty string.
                    cmd.Parameters.Add("@key", SqlDbType.NVarChar, 40).Value = prefix + "/" + (number ?? "").Trim();
                    cmd.Parameters.Add("@type", SqlDbType.NVarChar, 50).Value = legacyType;
                    cmd.Parameters.Add("@num", SqlDbType.NVarChar, 50).Value = (number ?? "").Trim();
                });
        }

        /// <summary>
        /// Returns null when no row has that IdKey; AllColumns brings the long text fields that
        /// list queries omit.
        /// </summary>
        public TaskRecord GetTask(int idKey)
        {
            return Query(
                "SELECT " + AllColumns + " FROM dbo.ToDoTable WHERE IdKey = @id",
                cmd => cmd.Parameters.Add("@id", SqlDbType.Int).Value = idKey).FirstOrDefault();
        }

        // The whole conversation a row belongs to, root first. Legacy single-row tasks
        // are their own conversation.
        public List<TaskRecord> GetConversation(TaskRecord row)
        {
            // A legacy row is re-read by IdKey so the result carries every column even when the
            // passed row came from a list query.
            if (row.IsLegacy) return new List<TaskRecord> { GetTask(row.IdKey) };
            // The root row, whose IdKey equals the link, sorts first and the rest follow in insert
            // order; AddRecipients depends on that root-first order.
            return Query(
                "SELECT " + AllColumns + " FROM dbo.ToDoTable WHERE LinkIDKey = @l " +
                "ORDER BY CASE WHEN IdKey = @l THEN 0 ELSE 1 END, IdKey",
                cmd => cmd.Parameters.Add("@l", SqlDbType.Int).Value = row.LinkIDKey);
        }

        // The shared thread: the conversation root's ToDoNotes row. Legacy rows keep
        // their thread in CompletedNotes.
        public string GetThread(TaskRecord row)
        {
            // Returns the thread text already loaded on the row, so a row read with ListColumns
            // (which omits CompletedNotes) yields the empty string.
            if (row.IsLegacy) return row.CompletedNotes ?? "";
            // If more than one notes row shares the link, only the one with the lowest ID is read.
            using (SqlConnection cn = Open())
            using (SqlCommand cmd = new SqlCommand("SELECT TOP 1 Notes FROM dbo.ToDoNotes WHERE LinkIdKey = @l ORDER BY ID", cn))
            {
                cmd.Parameters.Add("@l", SqlDbType.Int).Value = row.LinkIDKey;
                object value = cmd.ExecuteScalar();
                // A missing notes row and a NULL Notes value both come back as the empty string.
                return value == null || value == DBNull.Value ? "" : Convert.ToString(value);
            }
        }

        /// <summary>
        /// Only active users, sorted; NULL names are skipped and the rest trimmed by Strings.
        /// </summary>
        public List<string> GetUsers()
        {
            return Strings("SELECT Username FROM dbo.vUserRights WHERE Active = 1 ORDER BY Username", null);
        }

        public List<string> GetTaskCodes()
        {
            return Strings("SELECT Code FROM dbo.Codes WHERE CodeType = 'Task' AND Active = 1 ORDER BY Code", null);
        }

        public List<string> GetGroups() { return Strings("SELECT GroupName FROM dbo.UserGroups ORDER BY GroupName", null); }

        /// <summary>
        /// A null group name is sent as the empty string.
        /// </summary>
        public List<string> GetGroupMembers(string groupName)
        {
            return Strings("SELECT UserName FROM dbo.UsersInGroups WHERE GroupName = @g ORDER BY UserName",
                cmd => cmd.Parameters.Add("@g", SqlDbType.NVarChar, 255).Value = groupName ?? "");
        }

        // --- create ---

        public int CreateTask(NewTask t)
        {
            // Runs the shared insert inside InTransaction, so all recipient rows and the notes row
            // commit together or not at all.
            return InTransaction(
            (cn, tx) => CreateTask(cn, tx, t));
        }

        // The shared insert body: CreateTask and the template runner both land here.
        // Runs on the connection (and transaction) the caller owns; this opens nothing itself.
        private static int CreateTask(SqlConnection cn, SqlTransaction tx, NewTask t)
        {
            // Names are normalized before comparison, so the sender is kept out of its own
            // recipient list.
            string sender = TaskNames.Normalize(t.Sender);
            // Empty names, the sender and duplicates are dropped; if Normalize leaves them as they
            // are, sender ann with recipients ann, bob, bob, "" gives bob alone.
            List<string> recipients = t.Recipients.Select(TaskNames.Normalize).Where(n => n.Length > 0 && n != sender).Distinct().ToList();
            // With nobody left, the task becomes a self task: one row addressed to the sender,
            // inserted with Notice set and an empty recipient list in the Recipients text.
            bool self = recipients.Count == 0;
            if (self) recipients.Add(sender);
            string recipientsText = TaskRules.RecipientsText(sender, self ? new string[0] : recipients.ToArray());

            // The first row is inserted with link 0 and then becomes the root; every later row is
            // inserted already carrying the root's IdKey.
            int link = 0;
            foreach (string rec in recipients)
            {
                int id = InsertRow(cn, tx, sender, rec, link, recipientsText, notice: self, priority: t.Priority,
                    targetDate: t.TargetDate, notes: t.Notes, type: t.Type, transNumber: t.TransNumber, name: t.Name,
                    custSupNum: t.CustSupNum, subject: t.Subject, responseRequired: t.ResponseRequired, groupName: t.GroupName);
                if (link == 0)
                {
                    link = id;
                    // The root points LinkIDKey at itself so that every LinkIDKey query, including
                    // GetConversation and ConversationWhere, includes it.
                    Exec(cn, tx, "UPDATE dbo.ToDoTable SET LinkIDKey = @id WHERE IdKey = @id",
                        c => c.Parameters.Add("@id", SqlDbType.Int).Value = id);
                    // One notes row per conversation is created up front with NULL text;
                    // AppendThread prepends onto it later.
                    Exec(cn, tx, "INSERT INTO dbo.ToDoNotes (LinkIdKey, Notes) VALUES (@id, NULL)",
                        c => c.Parameters.Add("@id", SqlDbType.Int).Value = id);
                }
            }
            // The root's IdKey, which is also the conversation's LinkIDKey; never 0 here, because
            // the recipient list always has at least one entry.
            return link;
        }

        // --- conversation actions ---

        public void MarkRead(TaskRecord row, string user)
        {
            // Only the recipient clears the unread flag, and only on a row still marked New; a
            // sender viewing the task changes nothing.
            if (!row.New || !TaskNames.Same(row.RecName, user)) return;
            InTransaction((cn, tx) =>
            {
                // Status 1 moves to 2 on first read; any other status is left untouched.
                Exec(cn, tx,
                    "UPDATE dbo.ToDoTable SET [New] = 0, " +
                    "[Status] = CASE WHEN [Status] = 1 THEN 2 ELSE [Status] END WHERE IdKey = @id",
                    c => c.Parameters.Add("@id", SqlDbType.Int).Value = row.IdKey);
                return 0;
            });
        }

        /// <summary>
        /// The thread entry is built before the transaction opens, so its timestamp is the call
        /// time.
        /// </summary>
        public void ReplyToAll(TaskRecord row, string user, string text)
        {
            // The shared thread gets the text, then SetTurn flips whose turn it is across the
            // whole conversation.
            string entry = TaskRules.ThreadEntry(DateTime.Now, user, text);
            InTransaction((cn, tx) =>
            {
                AppendThread(cn, tx, row, entry);
                SetTurn(cn, tx, row, user, wholeConversation: true);
                return 0;
            });
        }

        /// <summary>
        /// The text goes into PersonalNotes on this one row, and SetTurn is limited to this row, so
        /// other recipients see neither the text nor a turn change.
        /// </summary>
        public void ReplyPrivately(TaskRecord pairRow, string user, string text)
        {
            string entry = TaskRules.ThreadEntry(DateTime.Now, user, text);
            InTransaction((cn, tx) =>
            {
                PrependPersonal(cn, tx, pairRow.IdKey, entry);
                SetTurn(cn, tx, pairRow, user, wholeConversation: false);
                return 0;
            });
        }

        /// <summary>
        /// Adds a thread entry without touching turn or status fields.
        /// </summary>
        public void LogToThread(TaskRecord row, string user, string text)
        {
            InTransaction((cn, tx) =>
            {
                AppendThread(cn, tx, row, TaskRules.ThreadEntry(DateTime.Now, user, text));
                return 0;
            });
        }

        /// <summary>
        /// Closes only the given row, leaving other recipients' rows and the thread as they were.
        /// </summary>
        public void CloseMyCopy(TaskRecord row, string user, string text)
        {
            // A blank or whitespace-only text is replaced by a fixed closing message, so the
            // personal notes always get an entry.
            string body = string.IsNullOrWhiteSpace(text) ? "REPLIED AND CLOSED" : text;
            string entry = TaskRules.ThreadEntry(DateTime.Now, user, body);
            InTransaction((cn, tx) =>
            {
                PrependPersonal(cn, tx, row.IdKey, entry);
                // Marks the row closed by its recipient and sets status 4, the same turn state
                // SetTurn gives a recipient's reply.
                Exec(cn, tx,
                    "UPDATE dbo.ToDoTable SET Closed = 1, ClosedByRec = 1, ClosedBySender = 0, " +
                    "RepliedBySender = 0, RepliedByRec = 1, [Status] = 4, [New] = 0, ReplyDate = GETDATE() " +
                    "WHERE IdKey = @id",
                    c => c.Parameters.Add("@id", SqlDbType.Int).Value = row.IdKey);
                return 0;
            });
        }

        /// <summary>
        /// Closes and completes every row of the conversation, so the task leaves every
        /// participant's active list at once.
        /// </summary>
        public void Complete(TaskRecord row, string user, string note)
        {
            InTransaction((cn, tx) =>
            {
                // A blank note adds no thread entry; the completion itself is not logged.
                if (!string.IsNullOrWhiteSpace(note))
                    AppendThread(cn, tx, row, TaskRules.ThreadEntry(DateTime.Now, user, note));
                Exec(cn, tx,
                    "UPDATE dbo.ToDoTable SET Closed = 1, CompleteFlag = 1, RepliedBySender = 0, " +
                    "RepliedByRec = 0, [Status] = 5, [New] = 0, ReplyDate = GETDATE(), CompletedDate = GETDATE() " +
                    "WHERE " + ConversationWhere(row),
                    c => AddConversationParams(c, row));
                return 0;
            });
        }

        // The target rides with an audit entry naming both dates.
        public void ChangeTargetDate(TaskRecord row, string user, DateTime newDate)
        {
            // The old date uses the current culture's short date pattern, or "none" when the row
            // has no target date.
            string oldText = row.TargetDate.HasValue ? ((DateTime)row.TargetDate).ToString("d") : "none";
            string entry = TaskRules.ThreadEntry(DateTime.Now, user, "Target date changed from " + oldText + " to " + newDate.ToString("d"));

            InTransaction((cn, tx) =>
            {
                // Every row of the conversation gets the new date, stored with its time part cut
                // off.
                Exec(cn, tx, "UPDATE dbo.ToDoTable SET TargetDate = @d WHERE " + ConversationWhere(row),
                    c =>
                    {
                        c.Parameters.Add("@d", SqlDbType.DateTime).Value = newDate.Date;
                        AddConversationParams(c, row);
                    });
                // The audit entry is written after the update in the same transaction, so it is
                // rolled back if the update fails.
                AppendThread(cn, tx, row, entry);
                return 0;
            });
        }

        // A change of priority logs its own entry; the other fields do not.
        public void UpdateDetails(TaskRecord row, string user, string subject, string notes,
            DateTime? targetDate, string priority)
        {
            InTransaction((cn, tx) =>
            {
                // Applies to every row of the conversation; a null targetDate keeps each row's
                // stored date through ISNULL, and blank subject or priority is saved as "None".
                Exec(cn, tx, "UPDATE dbo.ToDoTable SET Subject = @s, Notes = @n, TargetDate = ISNULL(@d, TargetDate), " +
                    "Priority = @p WHERE " + ConversationWhere(row),
                    c =>
                    {
                        c.Parameters.Add("@s", SqlDbType.NVarChar, 255).Value = Fit(subject, 255, "None");
                        c.Parameters.Add("@n", SqlDbType.NText).Value = notes ?? "";
                        c.Parameters.Add("@d", SqlDbType.DateTime).Value = (object)targetDate ?? DBNull.Value;
                        c.Parameters.Add("@p", SqlDbType.NVarChar, 25).Value = Fit(priority, 25, "None");
                        AddConversationParams(c, row);
                    });
                // Compared against the row as the caller loaded it, so the entry reflects the
                // change from what that user saw.
                if (!TaskNames.Same(row.Priority, priority) && !string.IsNullOrWhiteSpace(priority))
                    AppendThread(cn, tx, row, TaskRules.ThreadEntry(DateTime.Now, user, "Changed Task to : " + priority.Trim()));
                // Any edit counts as a post and moves the turn the same way a reply to all does.
                SetTurn(cn, tx, row, user, wholeConversation: true);
                return 0;
            });
        }

        // Adds recipients to a live conversation. A lone self task hands its own row to the
        // first new recipient; every other new recipient gets a fresh row on the same link.
        public List<string> AddRecipients(TaskRecord row, string user, IEnumerable<string> names)
        {
            // Read before the transaction opens and on its own connection; conversation[0] is the
            // root because GetConversation sorts it first.
            List<TaskRecord> conversation = GetConversation(row);
            string sender = TaskNames.Normalize(conversation[0].SenderName);
            // People who already hold a row in the conversation are skipped, so calling again with
            // the same names adds nothing.
            HashSet<string> existing = new HashSet<string>(conversation.Select(r => TaskNames.Normalize(r.RecName)));
            List<string> toAdd = names.Select(TaskNames.Normalize)
                .Where(n => n.Length > 0 && n != sender && !existing.Contains(n)).Distinct().ToList();
            // Returns the empty list without opening a transaction when nobody new remains.
            if (toAdd.Count == 0) return toAdd;

            InTransaction((cn, tx) =>
            {
                TaskRecord origin = conversation[0];
                int link = origin.LinkIDKey;
                // A root with no link gets one now: its own IdKey becomes the link, and its
                // CompletedNotes text seeds the shared notes row unless one already exists.
                if (link == 0)
                {
                    link = origin.IdKey;
                    Exec(cn, tx, "UPDATE dbo.ToDoTable SET LinkIDKey = @id WHERE IdKey = @id",
                        c => c.Parameters.Add("@id", SqlDbType.Int).Value = link);
                    Exec(cn, tx, "IF NOT EXISTS (SELECT 1 FROM dbo.ToDoNotes WHERE LinkIdKey = @id) " +
                        "INSERT INTO dbo.ToDoNotes (LinkIdKey, Notes) VALUES (@id, @n)",
                        c =>
                        {
                            c.Parameters.Add("@id", SqlDbType.Int).Value = link;
                            c.Parameters.Add("@n", SqlDbType.NText).Value = (object)origin.CompletedNotes ?? DBNull.Value;
                        });
                    // Updates the in-memory root so the later inserts and thread entries in this
                    // call use the link just set.
                    origin.LinkIDKey = link;
                }
                // The full list is rebuilt from the root's stored Recipients plus the new names,
                // with the sender filtered out.
                List<string> all = TaskRules.ParseRecipients(origin.Recipients);
                all.AddRange(toAdd);
                string recipientsText = TaskRules.RecipientsText(sender, all.Where(n => n != sender));
                Queue<string> fresh = new Queue<string>(toAdd);
                // A lone self task has no other recipient, so its own row is handed to the first
                // new name and reset to unread, sender-replied, status 1.
                if (conversation.Count == 1 && origin.IsSelfTask)
                {
                    string first = fresh.Dequeue();
                    Exec(cn, tx, "UPDATE dbo.ToDoTable SET RecName = @r, Notice = 0, [New] = 1, RepliedBySender = 1, " +
                        "RepliedByRec = 0, [Status] = 1, ReplyDate = GETDATE() WHERE IdKey = @id",
                        c =>
                        {
                            c.Parameters.Add("@r", SqlDbType.NVarChar, 50).Value = Fit(first, 50, "");
                            c.Parameters.Add("@id", SqlDbType.Int).Value = origin.IdKey;
                        });
                }
                // Each remaining name gets a fresh row copying the root's fields; a root without a
                // target date gives the new rows today's date.
                while (fresh.Count > 0)
                    InsertRow(cn, tx, sender, fresh.Dequeue(), link, recipientsText, notice: false,
                        priority: origin.Priority, targetDate: origin.TargetDate == null ? DateTime.Today : (DateTime)origin.TargetDate,
                        notes: origin.Notes, type: origin.Type, transNumber: origin.TransNumber, name: origin.Name,
                        custSupNum: origin.CustSupNum, subject: origin.Subject, responseRequired: origin.ResponseRequired,
                        groupName: origin.IsGroup ? origin.Group : null);
                // Every row on the link, old and new, gets the same rebuilt Recipients text.
                Exec(cn, tx, "UPDATE dbo.ToDoTable SET Recipients = @r WHERE LinkIDKey = @l",
                    c =>
                    {
                        c.Parameters.Add("@r", SqlDbType.NText).Value = recipientsText;
                        c.Parameters.Add("@l", SqlDbType.Int).Value = link;
                    });
                // One thread entry per added name, all written in this transaction.
                foreach (string name in toAdd)
                    AppendThread(cn, tx, origin, TaskRules.ThreadEntry(DateTime.Now, user, "Recipient Added: " + name));
                return 0;
            });
            // Returns the names actually added, after normalization and filtering, which can be
            // fewer than the names passed in.
            return toAdd;
        }

        private static int InsertRow(SqlConnection cn, SqlTransaction tx, string sender, string rec, int link,
            string recipientsText, bool notice, string priority, DateTime targetDate, string notes, string type,
            string transNumber, string name, string custSupNum, string subject, bool responseRequired, string groupName)
        {
            // Fixed values give a new row: New = 1, not complete or closed, RepliedBySender = 1,
            // status 1, reminders off, empty CompletedNotes and PersonalNotes, and CompletedDate
            // and ReplyDate set to the insert time.
            const string sql =
                "INSERT INTO dbo.ToDoTable (SenderName, [DateTime], Priority, RecName, TargetDate, Notes, CompletedDate, " +
                "CompletedNotes, [Type], TransNumber, [Name], CustSupNum, CompleteFlag, Closed, [New], Subject, Recipients, Task, " +
                "Notice, IsGroup, [Group], Reminder, ReminderInterval, LastReminded, LinkIDKey, PersonalNotes, ReminderStopped, " +
                "ReminderDateStart, ReminderDateEnd, Replied, RepliedByRec, RepliedBySender, ReplyDate, ClosedByRec, ClosedBySender, " +
                "[Status], ResponseRequired) " +
                "VALUES (@sender, GETDATE(), @priority, @rec, @target, @notes, GETDATE(), '', @type, @trans, @name, @custsup, 0, 0, 1, " +
                "@subject, @recipients, 1, @notice, @isgroup, @group, 0, 0, GETDATE(), @link, '', 1, NULL, NULL, 0, 0, 1, GETDATE(), " +
                "0, 0, 1, @rr); SELECT CAST(SCOPE_IDENTITY() AS int);";
            using (SqlCommand cmd = new SqlCommand(sql, cn, tx))
            {
                cmd.Parameters.Add("@sender", SqlDbType.NVarChar, 50).Value = Fit(sender, 50, "");
                cmd.Parameters.Add("@priority", SqlDbType.NVarChar, 25).Value = Fit(priority, 25, "None");
                cmd.Parameters.Add("@rec", SqlDbType.NVarChar, 50).Value = Fit(rec, 50, "");
                cmd.Parameters.Add("@target", SqlDbType.DateTime).Value = targetDate;
                cmd.Parameters.Add("@notes", SqlDbType.NText).Value = notes ?? "";
                cmd.Parameters.Add("@type", SqlDbType.NVarChar, 50).Value = Fit(type, 50, "");
                cmd.Parameters.Add("@trans", SqlDbType.NVarChar, 50).Value = Fit(transNumber, 50, "");
                cmd.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = Fit(name, 50, "");
                cmd.Parameters.Add("@custsup", SqlDbType.NChar, 20).Value = Fit(custSupNum, 20, "");
                cmd.Parameters.Add("@subject", SqlDbType.NVarChar, 255).Value = Fit(subject, 255, "None");
                cmd.Parameters.Add("@recipients", SqlDbType.NText).Value = recipientsText ?? "";
                cmd.Parameters.Add("@notice", SqlDbType.Bit).Value = notice;
                cmd.Parameters.Add("@isgroup", SqlDbType.Bit).Value = !string.IsNullOrWhiteSpace(groupName);
                cmd.Parameters.Add("@group", SqlDbType.NVarChar, 255).Value = Fit(groupName, 255, "None");
                cmd.Parameters.Add("@link", SqlDbType.Int).Value = link;
                cmd.Parameters.Add("@rr", SqlDbType.Bit).Value = responseRequired;
                // SCOPE_IDENTITY returns the identity value created by this statement's insert,
                // cast to int so the unboxing succeeds.
                return (int)cmd.ExecuteScalar();
            }
        }

        // Turn state after a post: a sender's post puts it on the recipients' desks (open
        // copies only); a recipient's post puts it back on the sender's.
        private static void SetTurn(SqlConnection cn, SqlTransaction tx, TaskRecord row, string user, bool wholeConversation)
        {
            // Scope is either the whole conversation (with @cid) or one row (with @id), and the
            // parameters added below match that choice.
            string scope = wholeConversation ? ConversationWhere(row) : "IdKey = @id";
            // A user who is neither the row's sender nor its recipient changes nothing.
            if (TaskNames.Same(row.SenderName, user))
            {
                // Only open, uncompleted rows get status 1, and New is cleared only on a row
                // addressed to the poster, such as a self copy, so recipients still see the post
                // as unread.
                Exec(cn, tx,
                    "UPDATE dbo.ToDoTable SET RepliedBySender = 1, RepliedByRec = 0, [Status] = 1, ReplyDate = GETDATE(), " +
                    "[New] = CASE WHEN RecName = @u THEN 0 ELSE [New] END WHERE (" + scope + ") AND ISNULL(Closed, 0) = 0 " +
                    "AND ISNULL(CompleteFlag, 0) = 0",
                    c =>
                    {
                        c.Parameters.Add("@u", SqlDbType.NVarChar, 50).Value = TaskNames.Normalize(user);
                        if (wholeConversation) AddConversationParams(c, row);
                        else c.Parameters.Add("@id", SqlDbType.Int).Value = row.IdKey;
                    });
            }
            else if (TaskNames.Same(row.RecName, user))
            {
                // A recipient's post changes only their own row, even when wholeConversation is
                // true.
                Exec(cn, tx,
                    "UPDATE dbo.ToDoTable SET RepliedBySender = 0, RepliedByRec = 1, [Status] = 4, [New] = 0, " +
                    "ReplyDate = GETDATE() WHERE IdKey = @id",
                    c => c.Parameters.Add("@id", SqlDbType.Int).Value = row.IdKey);
            }
        }

        // Newest entry first; legacy rows keep their thread in CompletedNotes.
        private static void AppendThread(SqlConnection cn, SqlTransaction tx, TaskRecord row, string entry)
        {
            // The new entry goes in front with CRLF between entries; the CAST turns a NULL or
            // ntext value into nvarchar(max) so the concatenation works.
            if (row.IsLegacy)
                Exec(cn, tx,
                    "UPDATE dbo.ToDoTable SET CompletedNotes = @e + CHAR(13) + CHAR(10) + " +
                    "ISNULL(CAST(CompletedNotes AS nvarchar(max)), N'') WHERE IdKey = @id",
                    c =>
                    {
                        c.Parameters.Add("@e", SqlDbType.NVarChar, -1).Value = entry;
                        c.Parameters.Add("@id", SqlDbType.Int).Value = row.IdKey;
                    });
            else
                Exec(cn, tx,
                    "UPDATE dbo.ToDoNotes SET Notes = @e + CHAR(13) + CHAR(10) + " +
                    "ISNULL(CAST(Notes AS nvarchar(max)), N'') WHERE LinkIdKey = @l; " +
                    "IF @@ROWCOUNT = 0 INSERT INTO dbo.ToDoNotes (LinkIdKey, Notes) VALUES (@l, @e + CHAR(13) + CHAR(10));",
                    c =>
                    {
                        c.Parameters.Add("@e", SqlDbType.NVarChar, -1).Value = entry;
                        c.Parameters.Add("@l", SqlDbType.Int).Value = row.LinkIDKey;
                    });
        }

        // Private text for one row only.
        private static void PrependPersonal(SqlConnection cn, SqlTransaction tx, int idKey, string entry)
        {
            Exec(cn, tx,
                "UPDATE dbo.ToDoTable SET PersonalNotes = @e + CHAR(13) + CHAR(10) + " +
                "ISNULL(CAST(PersonalNotes AS nvarchar(max)), N'') WHERE IdKey = @id",
                c =>
                {
                    c.Parameters.Add("@e", SqlDbType.NVarChar, -1).Value = entry;
                    c.Parameters.Add("@id", SqlDbType.Int).Value = idKey;
                });
        }

        private static string ConversationWhere(TaskRecord row)
        {
            // Current rows share one link per conversation; a legacy row is its own.
            return row.IsLegacy ? "IdKey = @cid" : "LinkIDKey = @cid";
        }

        /// <summary>
        /// Binds row.ConversationId, which ConversationWhere matches against IdKey for a legacy row
        /// and against LinkIDKey otherwise.
        /// </summary>
        private static void AddConversationParams(SqlCommand c, TaskRecord row)
        {
            c.Parameters.Add("@cid", SqlDbType.Int).Value = row.ConversationId;
        }

        /// <summary>
        /// Trims, substitutes whenEmpty for an empty result, then cuts to max: Fit("  hello ", 3,
        /// "None") gives "hel", and Fit(null, 25, "None") gives "None".
        /// </summary>
        private static string Fit(string value, int max, string whenEmpty)
        {
            string s = (value ?? "").Trim();
            if (s.Length == 0) s = whenEmpty;
            return s.Length > max ? s.Substring(0, max) : s;
        }

        /// <summary>
        /// Runs one statement on the caller's connection and transaction; addParams may be null for
        /// statements without parameters.
        /// </summary>
        private static void Exec(SqlConnection cn, SqlTransaction tx, string sql, Action<SqlCommand> addParams)
        {
            using (SqlCommand cmd = new SqlCommand(sql, cn, tx))
            {
                if (addParams != null) addParams(cmd);
                cmd.ExecuteNonQuery();
            }
        }

        // Uses the caller's ambient transaction when one exists; otherwise opens and
        // commits its own.
        private T InTransaction<T>(Func<SqlConnection, SqlTransaction, T> work)
        {
            // Inside an ambient System.Transactions scope, a newly opened SqlConnection enlists in
            // it by default, so no SqlTransaction is started and the scope's owner decides the
            // commit.
            if (Transaction.Current != null)
            {
                using (SqlConnection cn = Open()) return work(cn, null);
            }
            // Commit is reached only when work returns normally; if it throws, the transaction is
            // disposed uncommitted and its changes are rolled back.
            using (SqlConnection cn = Open())
            using (SqlTransaction tx = cn.BeginTransaction())
            {
                T result = work(cn, tx);
                tx.Commit();
                return result;
            }
        }

        // --- plumbing ---

        private List<TaskRecord> Query(string sql, Action<SqlCommand> addParams)
        {
            // Each query opens its own connection outside any transaction, so it does not see
            // uncommitted writes from another connection.
            List<TaskRecord> rows = new List<TaskRecord>();
            using (SqlConnection cn = Open())
            using (SqlCommand cmd = new SqlCommand(sql, cn))
            {
                if (addParams != null) addParams(cmd);
                using (SqlDataReader reader = cmd.ExecuteReader())
                    while (reader.Read()) rows.Add(TaskRecord.FromReader(reader));
            }
            return rows;
        }

        /// <summary>
        /// Reads only the first column, skips NULLs and trims each value.
        /// </summary>
        private List<string> Strings(string sql, Action<SqlCommand> addParams)
        {
            List<string> values = new List<string>();
            using (SqlConnection cn = Open())
            using (SqlCommand cmd = new SqlCommand(sql, cn))
            {
                if (addParams != null) addParams(cmd);
                using (SqlDataReader reader = cmd.ExecuteReader())
                    while (reader.Read()) if (!reader.IsDBNull(0)) values.Add(Convert.ToString(reader.GetValue(0)).Trim());
            }
            return values;
        }

        // --- attachments ---

        public List<TaskAttachment> GetAttachments(TaskRecord row)
        {
            // Attachments belong to the conversation, not to one row, so every participant sees
            // the same files, oldest first.
            List<TaskAttachment> files = new List<TaskAttachment>();
            using (SqlConnection cn = Open())
            using (SqlCommand cmd = new SqlCommand(
                "SELECT Id, LinkIdKey, FileName, ContentType, FileSize, AddedBy, AddedDate " +
                "FROM dbo.ToDoAttachments WHERE LinkIdKey = @l ORDER BY AddedDate, Id", cn))
            {
                cmd.Parameters.Add("@l", SqlDbType.Int).Value = row.ConversationId;
                using (SqlDataReader reader = cmd.ExecuteReader())
                    while (reader.Read()) files.Add(TaskAttachment.FromReader(reader));
            }
            return files;
        }

        /// <summary>
        /// Returns null when no attachment has that id or its data is NULL.
        /// </summary>
        public byte[] GetAttachmentData(int attachmentId)
        {
            using (SqlConnection cn = Open())
            using (SqlCommand cmd = new SqlCommand("SELECT FileData FROM dbo.ToDoAttachments WHERE Id = @id", cn))
            {
                cmd.Parameters.Add("@id", SqlDbType.Int).Value = attachmentId;
                object data = cmd.ExecuteScalar();
                // A returned null means no data.
                return data == null || data == DBNull.Value ? null : (byte[])data;
            }
        }

        // The caller supplies the bytes. Logs the addition into the thread.
        public int AddAttachment(TaskRecord row, string user, string fileName, byte[] data)
        {
            // The name is cleaned first, and both the check and the stored content type use the
            // cleaned name.
            string safeName = TaskAttachmentRules.SafeFileName(fileName);
            string problem = TaskAttachmentRules.Problem(safeName, data == null ? 0 : data.Length);
            // Rules are checked before any connection opens, and a rule failure throws with the
            // problem text.
            if (problem != null) throw new InvalidOperationException(problem);

            // The file row and its thread entry commit together, and the new attachment id is
            // returned.
            return InTransaction((cn, tx) =>
            {
                int id;
                using (SqlCommand cmd = new SqlCommand(
                    "INSERT INTO dbo.ToDoAttachments (LinkIdKey, FileName, ContentType, FileSize, FileData, AddedBy) " +
                    "VALUES (@l, @name, @type, @size, @data, @by); SELECT CAST(SCOPE_IDENTITY() AS int);", cn, tx))
                {
                    cmd.Parameters.Add("@l", SqlDbType.Int).Value = row.ConversationId;
                    cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = safeName;
                    cmd.Parameters.Add("@type", SqlDbType.NVarChar, 100).Value = TaskAttachmentRules.ContentType(safeName);
                    cmd.Parameters.Add("@size", SqlDbType.Int).Value = data.Length;
                    cmd.Parameters.Add("@data", SqlDbType.VarBinary, -1).Value = data;
                    cmd.Parameters.Add("@by", SqlDbType.NVarChar, 50).Value = TaskNames.Normalize(user);
                    id = (int)cmd.ExecuteScalar();
                }
                AppendThread(cn, tx, row, TaskRules.ThreadEntry(DateTime.Now, user,
                    "Attached " + safeName + " (" + TaskAttachmentRules.SizeText(data.Length) + ")"));
                return id;
            });
        }

        // Only removes an attachment that belongs to this conversation.
        public void RemoveAttachment(TaskRecord row, TaskAttachment attachment, string user)
        {
            // The delete and its thread entry run in one transaction.
            InTransaction((cn, tx) =>
            {
                // Matching on both id and link means an attachment id from another conversation
                // deletes nothing.
                Exec(cn, tx, "DELETE FROM dbo.ToDoAttachments WHERE Id = @id AND LinkIdKey = @l", c =>
                {
                    c.Parameters.Add("@id", SqlDbType.Int).Value = attachment.Id;
                    c.Parameters.Add("@l", SqlDbType.Int).Value = row.ConversationId;
                });
                AppendThread(cn, tx, row, TaskRules.ThreadEntry(DateTime.Now, user, "Removed attachment " + attachment.FileName));
                return 0;
            });
        }

        // --- templates ---

        public List<TaskTemplate> GetTemplates(string user)
        {
            // A user sees their own templates plus every shared one.
            return Templates(
                "SELECT Id, Name, Owner, Shared, Recipients, TaskCode, Subject, Notes, ResponseRequired, " +
                "DueInDays, [Repeat], RepeatDay, NextRun, LastRun, Active FROM dbo.ToDoTemplates " +
                "WHERE Owner = @u OR Shared = 1 ORDER BY Name, Id",
                cmd => cmd.Parameters.Add("@u", SqlDbType.NVarChar, 50).Value = TaskNames.Normalize(user));
        }

        /// <summary>
        /// Returns null when no template has that id.
        /// </summary>
        public TaskTemplate GetTemplate(int id)
        {
            return Templates(
                "SELECT Id, Name, Owner, Shared, Recipients, TaskCode, Subject, Notes, ResponseRequired, " +
                "DueInDays, [Repeat], RepeatDay, NextRun, LastRun, Active FROM dbo.ToDoTemplates WHERE Id = @id",
                cmd => cmd.Parameters.Add("@id", SqlDbType.Int).Value = id).FirstOrDefault();
        }

        // A new template, a changed cadence, an activated template or one without a
        // NextRun gets NextRun recomputed from now; otherwise the stored NextRun stays.
        public int SaveTemplate(TaskTemplate t, DateTime now)
        {
            // The stored copy is read on its own connection before the save transaction opens, so
            // it can be compared with the incoming values.
            TaskTemplate old = t.Id > 0 ? GetTemplate(t.Id) : null;
            // Example: an active template changed from one RepeatDay to another gets a fresh
            // NextRun; a rename alone keeps the stored one.
            bool planChanged = old == null || old.Repeat != t.Repeat || old.RepeatDay != t.RepeatDay || (!old.Active && t.Active)
                || !t.NextRun.HasValue;
            // Repeat None always stores a NULL NextRun, which keeps the template out of
            // RunDueTemplates.
            DateTime? next = t.Repeat == TaskRepeat.None
                ? (DateTime?)null
                : (planChanged ? TaskRecurrence.NextRun(t.Repeat, t.RepeatDay, now) : old.NextRun);
            // The caller's object is updated in place, and Id is set on insert as well.
            t.NextRun = next;
            return InTransaction((cn, tx) =>
            {
                using (SqlCommand cmd = new SqlCommand(
                    t.Id > 0
                        ? "UPDATE dbo.ToDoTemplates SET Name = @name, Shared = @shared, Recipients = @rec, TaskCode = @code, " +
                          "Subject = @subject, Notes = @notes, ResponseRequired = @rr, DueInDays = @due, " +
                          "[Repeat] = @repeat, RepeatDay = @day, NextRun = @next, Active = @active WHERE Id = @id; SELECT @id;"
                        : "INSERT INTO dbo.ToDoTemplates (Name, Owner, Shared, Recipients, TaskCode, Subject, Notes, " +
                          "ResponseRequired, DueInDays, [Repeat], RepeatDay, NextRun, Active) VALUES (@name, @owner, " +
                          "@shared, @rec, @code, @subject, @notes, @rr, @due, @repeat, @day, @next, @active); " +
                          "SELECT CAST(SCOPE_IDENTITY() AS int);",
                    cn, tx))
                {
                    // Both statements receive every parameter; the update ignores @owner and the
                    // insert ignores @id, so an update never changes the owner.
                    cmd.Parameters.Add("@id", SqlDbType.Int).Value = t.Id;
                    cmd.Parameters.Add("@name", SqlDbType.NVarChar, 100).Value = Fit(t.Name, 100, "Template");
                    cmd.Parameters.Add("@owner", SqlDbType.NVarChar, 50).Value = TaskNames.Normalize(t.Owner);
                    cmd.Parameters.Add("@shared", SqlDbType.Bit).Value = t.Shared;
                    cmd.Parameters.Add("@rec", SqlDbType.NVarChar, -1).Value = t.Recipients ?? "";
                    cmd.Parameters.Add("@code", SqlDbType.NVarChar, 50).Value = Fit(t.TaskCode, 50, "");
                    cmd.Parameters.Add("@subject", SqlDbType.NVarChar, 255).Value = Fit(t.Subject, 255, "");
                    cmd.Parameters.Add("@notes", SqlDbType.NVarChar, -1).Value = t.Notes ?? "";
                    cmd.Parameters.Add("@rr", SqlDbType.Bit).Value = t.ResponseRequired;
                    // A negative DueInDays is saved as 0.
                    cmd.Parameters.Add("@due", SqlDbType.Int).Value = Math.Max(0, t.DueInDays);
                    // Saved as the enum name, which is the text RunDueTemplates compares against
                    // N'None'.
                    cmd.Parameters.Add("@repeat", SqlDbType.NVarChar, 20).Value = t.Repeat.ToString();
                    cmd.Parameters.Add("@day", SqlDbType.Int).Value = (object)t.RepeatDay ?? DBNull.Value;
                    cmd.Parameters.Add("@next", SqlDbType.DateTime).Value = (object)next ?? DBNull.Value;
                    cmd.Parameters.Add("@active", SqlDbType.Bit).Value = t.Active;
                    t.Id = Convert.ToInt32(cmd.ExecuteScalar());
                }
                return t.Id;
            });
        }

        /// <summary>
        /// Removes only the template row; tasks already created from it stay.
        /// </summary>
        public void DeleteTemplate(int id)
        {
            InTransaction((cn, tx) =>
            {
                Exec(cn, tx, "DELETE FROM dbo.ToDoTemplates WHERE Id = @id",
                    c => c.Parameters.Add("@id", SqlDbType.Int).Value = id);
                return 0;
            });
        }

        // Every due active template becomes a live task dated by its planned run, and
        // NextRun steps forward. The guarded update makes each advance happen once only;
        // each send is its own transaction. Returns the new conversation ids.
        public List<int> RunDueTemplates(DateTime now)
        {
            // Templates that are due are read first on one connection, then each is processed in
            // its own transaction.
            List<int> started = new List<int>();
            foreach (TaskTemplate t in Templates(
                "SELECT Id, Name, Owner, Shared, Recipients, TaskCode, Subject, Notes, ResponseRequired, " +
                "DueInDays, [Repeat], RepeatDay, NextRun, LastRun, Active FROM dbo.ToDoTemplates WHERE Active = 1 " +
                "AND [Repeat] <> N'None' AND NextRun IS NOT NULL AND NextRun <= @now ORDER BY NextRun",
                cmd => cmd.Parameters.Add("@now", SqlDbType.DateTime).Value = now))
            {
                // The new task is dated by the planned run day, not by now, so a late run still
                // carries the day it was meant for.
                DateTime plannedDay = t.NextRun.Value.Date;
                // The next run is computed from now, so a template missed for several periods
                // produces one task in this call rather than one per missed period.
                DateTime? next = TaskRecurrence.NextRun(t.Repeat, t.RepeatDay, now);
                // Groups are expanded to their members here.
                List<string> resolved = TaskRecurrence.UserNames(t.Recipients);
                // Group members are read on separate connections before the transaction and added
                // after the named users; CreateTask removes duplicates and the sender.
                foreach (string group in TaskRecurrence.GroupNames(t.Recipients))
                    resolved.AddRange(GetGroupMembers(group));
                NewTask task = TaskRecurrence.ToNewTask(t, resolved, plannedDay);
                // Advancing NextRun and creating the task share one transaction, so a failed
                // insert leaves the template due for the next run.
                int conversation = InTransaction((cn, tx) =>
                {
                    // The update matches only if NextRun still holds the value read above and the
                    // template is still active, so two runners or an edit in between cannot both
                    // create the task.
                    using (SqlCommand cmd = new SqlCommand(
                        "UPDATE dbo.ToDoTemplates SET NextRun = @next, LastRun = @now WHERE Id = @id AND " +
                        "Active = 1 AND NextRun = @old", cn, tx))
                    {
                        cmd.Parameters.Add("@next", SqlDbType.DateTime).Value = (object)next ?? DBNull.Value;
                        cmd.Parameters.Add("@now", SqlDbType.DateTime).Value = now;
                        cmd.Parameters.Add("@id", SqlDbType.Int).Value = t.Id;
                        cmd.Parameters.Add("@old", SqlDbType.DateTime).Value = t.NextRun.Value;
                        // Zero rows updated means another process already advanced or changed the
                        // template; 0 is returned and no task is created.
                        if (cmd.ExecuteNonQuery() == 0) return 0;
                    }
                    return CreateTask(cn, tx, task);
                });
                // Skipped templates return 0 and are left out of the returned list.
                if (conversation > 0) started.Add(conversation);
            }
            return started;
        }

        /// <summary>
        /// Shared reader for template queries; the SQL must select the columns that
        /// TaskTemplate.FromReader reads.
        /// </summary>
        private List<TaskTemplate> Templates(string sql, Action<SqlCommand> addParams)
        {
            List<TaskTemplate> templates = new List<TaskTemplate>();
            using (SqlConnection cn = Open())
            using (SqlCommand cmd = new SqlCommand(sql, cn))
            {
                if (addParams != null) addParams(cmd);
                using (SqlDataReader reader = cmd.ExecuteReader())
                    while (reader.Read()) templates.Add(TaskTemplate.FromReader(reader));
            }
            return templates;
        }
    }
}
