/*
 * Builds the Task Manager's board and calendar and a party's task timeline from rows already
 * loaded. The board and the calendar take the rows the user's open folders show, through
 * TaskRules.FoldersFor, so they leave out the same sender copies as the folder lists. The party
 * timeline has no viewer, so each row is described as its own recipient sees it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriteMex.Data
{
    // How a calendar entry is coloured.
    public enum CalendarKind
    {
        Overdue,
        New,
        MyTurn,
        Waiting,
        Info,
    }

    public static class TaskViews
    {
        private static readonly TaskFolder[] OpenFolders = { TaskFolder.New, TaskFolder.MyTurn, TaskFolder.Waiting, TaskFolder.Info };

        /// <summary>
        /// The board column a task of this state lands in; the texts equal the kanban groups'
        /// values. A closed or completed task has no column on the board and gets its state's name.
        /// </summary>
        public static string BoardColumnFor(TaskState state)
        {
            switch (state)
            {
                case TaskState.Unread: return "New";
                case TaskState.MyTurn: return "My turn";
                case TaskState.Waiting: return "Waiting on others";
                case TaskState.Info: return "Info";
                default: return state.ToString();
            }
        }

        // The rows the user's New, My turn, Waiting and Info folders show.
        public static IEnumerable<TaskRecord> BoardRows(IEnumerable<TaskRecord> active, string user, ISet<int> senderCopies)
        {
            return active.Where(t => TaskRules.FoldersFor(t, user, senderCopies).Intersect(OpenFolders).Any());
        }

        /// <summary>
        /// The board's rows that have a target date, each on its target day. Only the sender of a
        /// task may move it (frmTasksMain checks the whole conversation again before saving).
        /// </summary>
        public static List<CalendarEntry> CalendarEntries(IEnumerable<TaskRecord> active, string user, DateTime today)
        {
            List<TaskRecord> rows = active.ToList();
            return BoardRows(rows, user, TaskRules.FindSenderCopies(rows))
                .Where(t => t.TargetDate.HasValue)
                .Select(t => new TaskListItem(t, user, today))
                .Select(item => new CalendarEntry
                {
                    IdKey = item.IdKey,
                    Subject = item.Title,
                    Start = item.TargetDate.Value.Date,
                    Description = item.WithText + (item.Document.Length > 0 ? " · " + item.Document : ""),
                    Kind = item.IsOverdue ? CalendarKind.Overdue : KindFor((TaskState)item.State),
                    CanMove = TaskRules.CanManage(item.Record, user),
                })
                .ToList();
        }

        private static CalendarKind KindFor(TaskState state)
        {
            switch (state)
            {
                case TaskState.Unread: return CalendarKind.New;
                case TaskState.MyTurn: return CalendarKind.MyTurn;
                case TaskState.Waiting: return CalendarKind.Waiting;
                default: return CalendarKind.Info;
            }
        }

        // A target date may be moved to today or later, never into the past.
        public static bool IsValidNewTargetDate(DateTime newDate, DateTime today)
        {
            return newDate.Date >= today.Date;
        }

        /// <summary>
        /// One item per row of a party's tasks, sender copies left out. State is the row as its
        /// recipient sees it and Status says who the task waits on, so neither depends on who is
        /// looking. CompletedDate is kept only for a completed row, since every row gets one when
        /// it is inserted.
        /// </summary>
        public static List<PartyTaskItem> PartyTimeline(IEnumerable<TaskRecord> rows, DateTime today)
        {
            List<TaskRecord> list = rows.ToList();
            HashSet<int> senderCopies = TaskRules.FindSenderCopies(list);
            return list.Where(t => !senderCopies.Contains(t.IdKey))
                .Select(t => new PartyTaskItem
                {
                    IdKey = t.IdKey,
                    Subject = TaskWorkload.DisplaySubject(t),
                    From = TaskNames.Normalize(t.SenderName),
                    To = TaskNames.Normalize(t.RecName),
                    Document = t.DocumentText,
                    Created = t.Created,
                    Month = new DateTime(t.Created.Year, t.Created.Month, 1),
                    TargetDate = t.TargetDate,
                    CompletedDate = t.CompleteFlag ? t.CompletedDate : null,
                    State = (int)TaskRules.StateFor(t, t.RecName),
                    Status = StatusText(t),
                    IsOpen = TaskRules.IsOpen(t),
                    IsOverdue = TaskRules.IsOverdue(t, today),
                })
                .ToList();
        }

        // e.g. "Completed", "Closed", "Waiting on STORES" or "Info only".
        private static string StatusText(TaskRecord t)
        {
            if (t.CompleteFlag) return "Completed";
            if (!TaskRules.IsOpen(t)) return "Closed";
            string owes = TaskWorkload.WhoOwes(t);
            return owes == null ? "Info only" : "Waiting on " + owes;
        }
    }
}
