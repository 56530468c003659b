/*
 * Wraps one TaskRecord as it is shown to one user on one day. The constructor works out the state,
 * the other party, the unread and overdue flags and the board column through TaskRules and
 * TaskViews, and keeps them as fixed values. Every other property reads straight through to the
 * record. Those five values therefore stay as they were when the item was built, even if the
 * record is later changed.
 */
using System;
using System.Linq;

namespace PriteMex.Data
{
    public class TaskListItem
    {
        /// <summary>
        /// user must be the viewer and today the current date; when either changes, a new item is
        /// needed to get fresh state and overdue values.
        /// </summary>
        public TaskListItem(TaskRecord record, string user, DateTime today)
        {
            Record = record;
            State = (int)TaskRules.StateFor(record, user);
            With = TaskRules.OtherParty(record, user);
            IsUnread = TaskRules.StateFor(record, user) == TaskState.Unread;
            IsOverdue = TaskRules.IsOverdue(record, today);
            BoardColumn = TaskViews.BoardColumnFor((TaskState)State);
        }

        public string BoardColumn { get; private set; }
        // The subject or, when the person left it blank, what the work is about, so no card is ever missing its headline.
        public string Title
        {
            get { return TaskWorkload.DisplaySubject(Record); }
        }
        // A card with no subject shows what the work is about instead of a blank line - a credit note's reference rather than its name. With a subject, the documents are shown as before.
        public string CardDetail
        {
            // When Title and Document are the same text, e.g. both "CREDIT NOTE 55" on a task with
            // no subject, the card shows the record's Name instead of repeating it. Otherwise it
            // shows the document text.
            get { return Title == Document ? (Record.Name ?? "") : Document; }
        }

        public string WithText
        {
            get
            {
                if (Record.IsSelfTask)
                    return "Note to self";

                // With is the recipient only when the viewer is the sender, which gives "to"; a
                // recipient sees the sender, which gives "from". For example, RecName "STORES"
                // seen by its sender gives "to STORES".
                return (TaskNames.Same(Record.RecName, With) ? "to " : "from ") + With;
            }
        }

        public TaskRecord Record { get; private set; }

        public int IdKey { get { return Record.IdKey; } }
        public int State { get; private set; }
        public string With { get; private set; }
        public string From { get { return TaskNames.Normalize(Record.SenderName); } }
        public string To { get { return TaskNames.Normalize(Record.RecName); } }
        public string Subject { get { return Record.Subject; } }
        public string Document { get { return Record.DocumentText; } }
        public string Customer { get { return Record.Name; } }
        public string TaskCode { get { return Record.Priority; } }
        public DateTime? TargetDate { get { return Record.TargetDate; } }
        public DateTime? ReplyDate { get { return Record.ReplyDate; } }
        public DateTime Created { get { return Record.Created; } }
        public bool IsUnread { get; private set; }
        public bool IsOverdue { get; private set; }
    }
}
