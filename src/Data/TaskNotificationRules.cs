/*
 * Picks which open tasks a user should be told about, and decides when each repeated reminder may
 * fire again. Callers pass in rows already loaded. The list methods filter and sort them, the Due
 * methods compare a last-shown time and an optional snooze end against now, and the Line methods
 * turn the results into message text. The announced-id set and the snooze dictionary belong to the
 * caller and persist between refreshes. NewToAnnounce reads the set and ReleaseSnoozed prunes
 * both, so a snoozed task reappears on the same refresh only if ReleaseSnoozed runs first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriteMex.Data
{
    /// <summary>Decides WHICH tasks to announce or warn about, and how often. No UI, no database.</summary>
    /// <remarks>
    /// Three notifications, each with its own clock:
    /// <list type="bullet">
    /// <item>New tasks — announced once each, unless already in the announced set.</item>
    /// <item>Overdue warning — repeats hourly while anything is overdue.</item>
    /// <item>Escalation — repeats every four hours while a task is late and waiting on somebody.</item>
    /// </list>
    /// </remarks>
    public static class TaskNotificationRules
    {
        /// <summary>How often the overdue warning repeats while something is outstanding.</summary>
        public static readonly TimeSpan OverdueRepeat = TimeSpan.FromHours(1);

        /// <summary>How long "Remind me in an hour" keeps a new-task announcement away.</summary>
        public static readonly TimeSpan NewTaskSnooze = TimeSpan.FromHours(1);

        /// <summary>How often the escalation reminder repeats while someone is kept waiting.</summary>
        public static readonly TimeSpan EscalationRepeat = TimeSpan.FromHours(4);

        /// <summary>Days <b>overdue</b> before a task is escalated.</summary>
        public const int EscalateAfterDaysLate = 3;

        /// <summary>A task that has not moved within this many days is stale, not chased.</summary>
        public const int EscalationLookbackDays = 90;

        /// <summary>
        /// Unread tasks you have not announced, oldest first. <paramref name="alreadyAnnounced"/> is
        /// what stops the same task being announced again on the next refresh.
        /// </summary>
        /// <remarks>Tasks you sent yourself are excluded.</remarks>
        public static List<TaskRecord> NewToAnnounce(
            IEnumerable<TaskRecord> rows, string user, ISet<int> alreadyAnnounced)
        {
            // A null set filters nothing, so every unread task not sent by the user comes back.
            // Sorting by Created puts the oldest first, which matters because Lines keeps only the
            // first few.
            return rows
                .Where(t => TaskRules.StateFor(t, user) == TaskState.Unread
                    && !TaskNames.Same(t.SenderName, user)
                    && (alreadyAnnounced == null || !alreadyAnnounced.Contains(t.IdKey)))
                .OrderBy(t => t.Created)
                .ToList();
        }

        /// <summary>
        /// Tasks involving you that are both overdue and waiting on you, earliest target date first.
        /// </summary>
        /// <remarks>
        /// Sender copies and self-tasks are excluded, as are tasks that need no response.
        /// </remarks>
        public static List<TaskRecord> OverdueAwaitingUser(
            IEnumerable<TaskRecord> rows, string user, DateTime today)
        {
            // The rows are materialised once because both FindSenderCopies and the filter below
            // walk them, and a lazy source would otherwise be enumerated again.
            var list = rows.ToList();
            var senderCopies = TaskRules.FindSenderCopies(list);
            // The user must be the recipient or the sender. A task counts only when StateFor
            // reports it as the user's turn or as still unread for them.
            return list.Where(t => !senderCopies.Contains(t.IdKey)
                    && (TaskNames.Same(t.RecName, user) || TaskNames.Same(t.SenderName, user))
                    && !t.IsSelfTask && t.ResponseRequired && TaskRules.IsOverdue(t, today)
                    && (TaskRules.StateFor(t, user) == TaskState.MyTurn
                        || TaskRules.StateFor(t, user) == TaskState.Unread))
                .OrderBy(t => t.TargetDate)
                .ToList();
        }

        /// <summary>
        /// Whether enough time has passed since the window last warned about overdue work.
        /// <paramref name="lastShown"/> is null on the first warning of a session.
        /// </summary>
        public static bool OverdueWarningDue(DateTime? lastShown, DateTime now)
        {
            // Behaves like the three-argument overload with no snooze in force.
            return OverdueWarningDue(lastShown, now, null);
        }

        public static bool OverdueWarningDue(DateTime? lastShown, DateTime now, DateTime? snoozedUntil)
        {
            // A snooze overrides everything: while now is before snoozedUntil nothing fires, even
            // the first warning of a session. With lastShown at 10:00 and no snooze, this returns
            // false at 10:59 and true at 11:00, because the comparison is >=.
            if (snoozedUntil.HasValue && now < snoozedUntil.Value) return false;
            return !lastShown.HasValue || now - lastShown.Value >= OverdueRepeat;
        }

        /// <summary>Midnight tonight, so mute lasts until tomorrow.</summary>
        public static DateTime OverdueSnoozeEnd(DateTime now)
        {
            // Adds one day to the date part, so a mute set at 09:30 and one set at 23:59 both end
            // at 00:00 the next day.
            return now.Date.AddDays(1);
        }

        /// <summary>
        /// Drops expired snoozes and clears their announced ids so those tasks come back.
        /// </summary>
        public static void ReleaseSnoozed(IDictionary<int, DateTime> snoozedUntil,
            ISet<int> announced, DateTime now)
        {
            // The expired keys are copied into a list first, because removing entries while
            // enumerating the dictionary itself would throw. A snooze ending exactly at now counts
            // as expired. Removing the id from announced is what lets NewToAnnounce return that
            // task again.
            foreach (int id in snoozedUntil.Where(kv => kv.Value <= now).Select(kv => kv.Key).ToList())
            {
                snoozedUntil.Remove(id);
                announced.Remove(id);
            }
        }

        /// <summary>Escalations ranked worst-first: most days late, then by id.</summary>
        public static List<Escalation> Escalations(IEnumerable<TaskRecord> rows, DateTime now)
        {
            // The rows are listed once so that FindSenderCopies and the filter below read the same
            // rows.
            var list = rows.ToList();
            var senderCopies = TaskRules.FindSenderCopies(list);
            // Lateness and the 90-day cut-off are both counted from midnight today. A task whose
            // WaitingSince falls before touchedSince is left out as stale.
            var today = now.Date;
            var touchedSince = today.AddDays(-EscalationLookbackDays);

            // TargetDate is checked before the projection, so .Value is safe there. DaysLate
            // compares dates only: a target on Monday with today on Thursday gives 3, which meets
            // EscalateAfterDaysLate, while a future target gives a negative number and is dropped.
            // A null from WhoOwes also drops the task. Ties on DaysLate fall back to IdKey, so the
            // order stays the same between refreshes.
            return list.Where(t => !senderCopies.Contains(t.IdKey)
                    && !t.IsSelfTask
                    && t.TargetDate.HasValue)
                .Select(t => new Escalation
                    {
                        Row = t,
                        WaitingOn = TaskWorkload.WhoOwes(t),
                        DaysLate = (int)(today - t.TargetDate.Value.Date).TotalDays,
                    })
                .Where(e => e.WaitingOn != null && e.DaysLate >= EscalateAfterDaysLate
                    && TaskWorkload.WaitingSince(e.Row) >= touchedSince)
                .OrderByDescending(e => e.DaysLate)
                .ThenBy(e => e.Row.IdKey)
                .ToList();
        }

        /// <summary>
        /// Follows the same rule as OverdueWarningDue but on the four-hour EscalationRepeat: with
        /// lastShown at 08:00, the next escalation is due at 12:00.
        /// </summary>
        public static bool EscalationDue(DateTime? lastShown, DateTime now, DateTime? snoozedUntil)
        {
            if (snoozedUntil.HasValue && now < snoozedUntil.Value) return false;
            return !lastShown.HasValue || now - lastShown.Value >= EscalationRepeat;
        }

        /// <summary>
        /// One ranked escalation, holding the task, the name returned by WhoOwes and the whole days
        /// past the target date.
        /// </summary>
        public sealed class Escalation
        {
            public TaskRecord Row;
            public string WaitingOn;
            public int DaysLate;
        }

        /// <summary>
        /// Uses DisplaySubject, so an untitled task falls back the same way as in the workload
        /// view. The word switches to "day" only when DaysLate is exactly 1.
        /// </summary>
        public static string EscalationLine(Escalation e)
        {
            // Say who the task is waiting on and how late it is.
            return TaskWorkload.DisplaySubject(e.Row)
                + " · waiting on " + e.WaitingOn + " · "
                + e.DaysLate + (e.DaysLate == 1 ? " day" : " days") + " late";
        }

        /// <summary>
        /// Shows at most max lines, three by default. Five escalations give three lines plus "and 2
        /// more", joined by Environment.NewLine.
        /// </summary>
        public static string EscalationLines(IList<Escalation> items, int max = 3)
        {
            var lines = items.Take(max).Select(EscalationLine).ToList();
            if (items.Count > max) lines.Add("and " + (items.Count - max) + " more");
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// One task as one notification line: its subject, who it is from or to and, when asked,
        /// when it is due.
        /// </summary>
        /// <remarks>
        /// <paramref name="showDue"/> is the caller's decision, not "does a TargetDate exist".
        /// </remarks>
        public static string Line(TaskRecord t, string user, bool showDue)
        {
            // Here only the exact text "None" counts as empty, and the subject is used untrimmed.
            // An empty subject falls back to DocumentText, then to "(no subject)".
            string subject = string.IsNullOrWhiteSpace(t.Subject) || t.Subject == "None"
                ? (t.DocumentText.Length > 0 ? t.DocumentText : "(no subject)")
                : t.Subject;
            // When the user is the recipient the line reads "from" the other party, otherwise "to"
            // them; OtherParty supplies the name.
            var line = subject + " · " + (TaskNames.Same(t.RecName, user) ? "from " : "to ")
                + TaskRules.OtherParty(t, user);

            // The date uses the current culture's "d" short-date pattern. A task with no
            // TargetDate never gets a due part, even when showDue is true.
            if (showDue && t.TargetDate != null)
                line += " · due " + t.TargetDate.Value.ToString("d");
            return line;
        }

        /// <summary>
        /// Several tasks as one message, capped so a burst cannot push the list too long.
        /// </summary>
        public static string Lines(IList<TaskRecord> tasks, string user, bool showDue, int max = 5)
        {
            // Caps the message at max lines, five by default: eight tasks give five lines and "and
            // 3 more".
            var lines = tasks.Take(max).Select(t => Line(t, user, showDue)).ToList();
            if (tasks.Count > max) lines.Add("and " + (tasks.Count - max) + " more");
            return string.Join(Environment.NewLine, lines);
        }
    }
}
