/*
 * Decides, from one TaskRecord and a viewer's name, what state the task is in for that viewer,
 * which folders it lists in and what the viewer may do with it. StateFor is the core, and
 * FoldersFor and SenderSummary build on it, while IsOpen and IsClosedRow set the limits that the
 * permission checks share. The rest are text helpers: the semicolon recipients list, thread
 * stamps, reading a prefixed party number and finding the newly added part of an edited text. None
 * of them changes its inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriteMex.Data
{
    // The rules of who has to act, in plain functions with no application code behind them, so they are the ones that get tested. Priority is not part of the rule any more - it is, as before, only a colour to list a task in.
    public static class TaskRules
    {
        // Who is to go next on a task whose correspondence is still open: the recipients, while they have not replied to the latest thing that was sent them. The sender's own reply hands it back to them.
        public static bool RecipientsTurn(TaskRecord t)
        {
            // No reply from the recipient gives true. A recipient reply without a sender reply
            // gives false. Once both have replied it is true again.
            return !t.RepliedByRec || t.RepliedBySender;
        }

        public static bool IsClosedRow(TaskRecord t)
        {
            // Any one of the legacy closed flags closes the row.
            return t.Closed || t.ClosedByRec || t.ClosedBySender;
        }

        /// <summary>
        /// The checks run in a fixed order that decides the result: completed beats closed, closed
        /// beats unread, unread beats info, and info beats any turn.
        /// </summary>
        public static TaskState StateFor(TaskRecord t, string user)
        {
            bool mine = TaskNames.Same(t.RecName, user);
            bool senderIsMe = TaskNames.Same(t.SenderName, user);

            if (t.CompleteFlag) return TaskState.Completed;
            if (IsClosedRow(t)) return TaskState.Closed;

            // Unread applies only to the recipient, and a note to self shows as unread only when
            // it is a notice copy.
            if (mine && t.New && (!senderIsMe || t.Notice))
                return TaskState.Unread;

            // A task needing no reply is Info for sender and recipient alike, whatever the reply
            // flags say.
            if (!t.ResponseRequired) return TaskState.Info;

            if (mine && senderIsMe)
                return TaskState.MyTurn;  // a task to oneself stays here, whatever the reply state says

            // For the recipient RecipientsTurn is read as it stands. For anyone else, below, it is
            // flipped: when it is true the sender is Waiting.
            if (mine)
                return RecipientsTurn(t) ? TaskState.MyTurn : TaskState.Waiting;

            return RecipientsTurn(t) ? TaskState.Waiting : TaskState.MyTurn;
        }

        // The folders a task shows in for one person. The sender's own notice copies show only in the thread, which already carries them, not as a task of their own.
        public static IEnumerable<TaskFolder> FoldersFor(TaskRecord t, string user, ISet<int> senderCopies = null)
        {
            // A row listed in senderCopies, as FindSenderCopies builds it, gets no folders at all.
            if (senderCopies != null && senderCopies.Contains(t.IdKey)) yield break;

            bool isRec = TaskNames.Same(t.RecName, user);
            bool isSender = TaskNames.Same(t.SenderName, user);
            // Someone who neither sent nor received the row gets no folders.
            if (!isRec && !isSender) yield break;

            switch (StateFor(t, user))
            {
                // Completed and Closed end the list, so a finished task never also shows in
                // SentByMe. The other states fall through to the SentByMe check.
                case TaskState.Completed: yield return TaskFolder.Completed; yield break;
                case TaskState.Closed: yield return TaskFolder.Closed; yield break;
                case TaskState.Unread: yield return TaskFolder.New; break;
                case TaskState.Info: yield return TaskFolder.Info; break;
                case TaskState.MyTurn: yield return TaskFolder.MyTurn; break;
                case TaskState.Waiting: yield return TaskFolder.Waiting; break;
            }

            // e.g. a sender waiting on a reply gets Waiting and SentByMe, while a note to self
            // gets only its state folder.
            if (isSender && !isRec) yield return TaskFolder.SentByMe;
        }

        // The mails of a conversation that are the sender's own copies - each addressed to themselves within a thread that also holds mails to other people, and shown as the sender's own post rather than as a separate task of theirs. Other people's copies are to each of them, which is still a task of their own.
        public static HashSet<int> FindSenderCopies(IEnumerable<TaskRecord> rows)
        {
            HashSet<int> set = new HashSet<int>();
            // Only linked rows are grouped by thread, so legacy rows with LinkIDKey 0 are never
            // marked as sender copies.
            foreach (IGrouping<int, TaskRecord> g in rows.Where(r => r.LinkIDKey != 0).GroupBy(r => r.LinkIDKey))
            {
                List<TaskRecord> list = g.ToList();
                // A thread made only of notes to self keeps all of them as tasks; its self copies
                // are marked only when some row in it goes to another person.
                if (!list.Any(r => !r.IsSelfTask)) continue;

                foreach (TaskRecord r in list.Where(r => r.IsSelfTask))
                    set.Add(r.IdKey);
            }
            return set;
        }

        public static string OtherParty(TaskRecord t, string user)
        {
            // The recipient who did not send it sees the sender; anyone else - the sender, or the person on a note to oneself - sees the recipient.
            if (TaskNames.Same(t.RecName, user) && !TaskNames.Same(t.SenderName, user))
                return TaskNames.Normalize(t.SenderName);

            return TaskNames.Normalize(t.RecName);
        }

        public static bool IsOverdue(TaskRecord t, DateTime today)
        {
            // Dates are compared by day only, so a task due today is not overdue until tomorrow. A
            // task with no target date, or one completed or closed, is never overdue.
            return t.TargetDate.HasValue && t.TargetDate.Value.Date < today.Date && !t.CompleteFlag && !IsClosedRow(t);
        }

        // Whether a task is still open: a finished or closed one is looked at rather than acted on. Only the one who sent it can manage it, and only while it is open.
        public static bool IsOpen(TaskRecord t)
        {
            return !t.CompleteFlag && !IsClosedRow(t);
        }

        public static bool CanManage(TaskRecord t, string user)
        {
            return IsOpen(t) && TaskNames.Same(t.SenderName, user);
        }

        // Whether the person can steer a conversation they are viewing: only its sender, while nothing in it is completed and some copy is still open.
        public static bool CanManageConversation(IList<TaskRecord> conversation, string user)
        {
            if (conversation == null || conversation.Count == 0) return false;

            // The first row's sender is taken as the sender of the whole conversation, and a
            // single completed row blocks managing it at all.
            if (TaskNames.Same(conversation[0].SenderName, user) && !conversation.Any(r => r.CompleteFlag) && conversation.Any(IsOpen))
                return true;

            return false;
        }

        // What a task has become, in one line, told to the person whose it is.
        public static string SenderSummary(IList<TaskRecord> conversation, string user)
        {
            // A completed row anywhere in the conversation ends it for everyone.
            if (conversation.Any(r => r.CompleteFlag)) return "completed";

            List<TaskRecord> open = conversation.Where(IsOpen).ToList();
            if (open.Count == 0) return "closed by everyone";

            List<string> mine = new List<string>();
            List<string> waiting = new List<string>();
            // Notes to self are left out of "your turn", so the sender is not told to reply to
            // themselves.
            foreach (var r in open.Where(r => StateFor(r, user) == TaskState.MyTurn && !r.IsSelfTask))
                mine.Add(OtherParty(r, user));
            foreach (var r in open.Where(r => StateFor(r, user) == TaskState.Waiting))
                waiting.Add(OtherParty(r, user));

            List<string> parts = new List<string>();
            if (mine.Count > 0) parts.Add("your turn to reply to " + string.Join(", ", mine));
            if (waiting.Count > 0) parts.Add("waiting on " + string.Join(", ", waiting));

            // When no one's turn is left to report, e.g. every open row is Info or Unread, the
            // summary says info only if some open row needs no reply, and "open" otherwise.
            if (parts.Count == 0) return open.Any(r => !r.ResponseRequired) ? "info only, no reply needed" : "open";
            return string.Join("; ", parts);
        }

        // What someone can do with a task they hold: the sender posts to everyone, a recipient who owes a reply replies too, privately as well unless the task is a note to self, and a recipient who did not send it can close their own copy.
        public static bool CanReplyToAll(TaskRecord t, string user)
        {
            if (!IsOpen(t)) return false;
            // The sender may always post while the task is open; a recipient may reply only when a
            // response is required.
            return TaskNames.Same(t.SenderName, user) || (TaskNames.Same(t.RecName, user) && t.ResponseRequired);
        }

        public static bool CanReplyPrivately(TaskRecord t, string user)
        {
            return CanReplyToAll(t, user) && !t.IsSelfTask;
        }

        public static bool CanCloseMyCopy(TaskRecord t, string user)
        {
            // The sender can never close their own copy this way, a note to self included.
            return IsOpen(t) && TaskNames.Same(t.RecName, user) && !TaskNames.Same(t.SenderName, user);
        }

        // The legacy's "To" field: the sender first, then the recipients in order, with a semicolon after each - the parse splits on the semicolons back out.
        public static string RecipientsText(string sender, IEnumerable<string> recipients)
        {
            // The sender goes first and any repeat or blank name is dropped. For example, sender
            // "ops" with recipients "Ops", " stores" and "" gives "OPS;STORES;".
            List<string> list = new List<string> { TaskNames.Normalize(sender) };
            foreach (string r in recipients.Select(TaskNames.Normalize))
                if (r.Length > 0 && !list.Contains(r)) list.Add(r);

            return string.Concat(list.Select(n => n + ";"));
        }

        public static List<string> ParseRecipients(string recipients)
        {
            // Empty pieces, blanks and repeats are removed after upper-casing, so "OPS;STORES;"
            // gives OPS and STORES, and null gives an empty list.
            return (recipients ?? "")
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(TaskNames.Normalize)
                .Where(n => n.Length > 0)
                .Distinct()
                .ToList();
        }

        // A line of one person's own, stamped the way the legacy stamps a line in the thread.
        public static string ThreadEntry(DateTime when, string user, string text)
        {
            // when.ToString() uses the current culture, the same as the customer note stamp.
            return when.ToString() + ": " + TaskNames.Normalize(user) + " : " + (text ?? "").Trim();
        }

        // Whether work of this kind is recorded against a customer, so its words are carried to that customer's page: a customer, quotation, invoice, jobcard, credit note or Garrafen Armed work.
        public static bool LogsToCustomer(string type)
        {
            string kind = (type ?? "").Trim().ToUpperInvariant();
            // These kinds must match the cases in CustomerNotesLog's lookup switch.
            return kind == "CUSTOMER" || kind == "CREDIT NOTE" || kind == "INVOICE" || kind == "JOBCARD" || kind == "QUOTATION" || kind == "GARRAFEN ARMED";
        }

        // The number part of a Cust/Sup Num such as "prefix/number" - null when the prefix is a different one, missing, or there is no number after it.
        public static string PartyNumber(string custSupNum, string prefix)
        {
            // e.g. "C/1042" with prefix "c" gives "1042". "S/1042" with prefix "C" gives null, and
            // so do "/1042", "1042" and "C/".
            string value = (custSupNum ?? "").Trim();
            int at = value.IndexOf('/');
            if (at <= 0 || !value.Substring(0, at).Equals(prefix, StringComparison.OrdinalIgnoreCase)) return null;

            string number = value.Substring(at + 1).Trim();
            return number.Length == 0 ? null : number;
        }

        // Just what has been added to a text between the opening of the edit and its saving - empty when nothing changed, only the new tail when the old text was kept at the front, and the whole text when it was written afresh - so entries already there are not written down a second time.
        public static string AddedText(string before, string after)
        {
            before = before ?? "";
            after = after ?? "";
            if (after == before) return "";
            // e.g. before "Call done" and after "Call done Sent quote" gives "Sent quote". If the
            // old text was changed or shortened, or before is empty, the whole new text is
            // returned, trimmed.
            if (before.Length > 0 && after.StartsWith(before, StringComparison.Ordinal))
                return after.Substring(before.Length).Trim();

            return after.Trim();
        }
    }
}
