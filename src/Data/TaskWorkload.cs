/*
 * Reduces the open and completed task lists to the workload card: totals, per-person queues, the
 * longest-waiting tasks and an eight-week created-versus-completed trend. Build drives everything.
 * It removes sender copies, asks WhoOwes who each open task waits on, optionally hides rows idle
 * since a cut-off, then counts and groups what is left. WaitingSince and DaysBetween supply the
 * ages, and WeekStart aligns the trend on Mondays. Completed work is counted per conversation, so
 * several rows of one conversation count once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriteMex.Data
{
    /// <summary>
    /// One person's slice of the open work. Built by <see cref="TaskWorkload.Build"/>.
    /// </summary>
    public sealed class PersonWorkload
    {
        /// <summary>Who owes — the person the work is waiting on.</summary>
        public string Person { get; set; }

        /// <summary>Tasks waiting on <see cref="Person"/>.</summary>
        public int OwesReply { get; set; }

        /// <summary>How many of those are past their target date.</summary>
        public int Overdue { get; set; }

        /// <summary>Waiting on <see cref="Person"/> and not yet opened by them.</summary>
        public int Unread { get; set; }

        /// <summary>Waiting but not yet overdue — the part of the queue still healthy.</summary>
        public int OnTime { get { return OwesReply - Overdue; } }

        /// <summary>Days the oldest of these has been waiting.</summary>
        public int OldestDays { get; set; }
    }

    /// <summary>One task somebody is sitting on, for the longest-waiting list.</summary>
    public sealed class StuckTask
    {
        public int IdKey { get; set; }
        public string Subject { get; set; }

        /// <summary>Who owes.</summary>
        public string WaitingOn { get; set; }

        /// <summary>The other party, for context.</summary>
        public string From { get; set; }
        /// <summary>
        /// Whole calendar days since WaitingSince, never negative.
        /// </summary>
        public int DaysWaiting { get; set; }
        public DateTime? TargetDate { get; set; }
        public bool Overdue { get; set; }
        public string Document { get; set; }
    }

    /// <summary>Tasks raised and cleared within one week.</summary>
    public sealed class WeekTrend
    {
        /// <summary>When the week starts.</summary>
        public DateTime WeekStart { get; set; }

        /// <summary>The week's label, e.g. "03 May".</summary>
        public string Week { get { return WeekStart.ToString("dd MMM"); } }

        /// <summary>New tasks that began this week — one per conversation.</summary>
        public int Created { get; set; }
        /// <summary>
        /// Conversations whose latest completion date falls in this week.
        /// </summary>
        public int Completed { get; set; }
    }

    /// <summary>One refresh's worth of numbers for the workload card.</summary>
    public sealed class WorkloadSummary
    {
        /// <summary>Open tasks waiting on somebody, one per conversation.</summary>
        public int OpenTasks { get; set; }

        /// <summary>
        /// Open tasks left out because they have not moved since the cut-off.
        /// </summary>
        public int HiddenStale { get; set; }

        /// <summary>Of those, past their target date — work that has actually slipped.</summary>
        public int Overdue { get; set; }
        /// <summary>
        /// Open tasks still unread by the person they are waiting on.
        /// </summary>
        public int Unread { get; set; }
        /// <summary>
        /// Conversations whose latest completion falls within the 30 days before now, measured to
        /// the time of day.
        /// </summary>
        public int CompletedLast30Days { get; set; }

        /// <summary>Null when nothing was completed in the last 30 days.</summary>
        public double? AvgDaysToComplete { get; set; }
        /// <summary>
        /// The lists start empty rather than null, so callers can enumerate them even when nothing
        /// matched.
        /// </summary>
        public List<PersonWorkload> People { get; set; } = new List<PersonWorkload>();
        public List<StuckTask> Stuck { get; set; } = new List<StuckTask>();
        public List<WeekTrend> Weeks { get; set; } = new List<WeekTrend>();
    }

    /// <summary>
    /// Turns the lists the window already holds into what it shows: how much work is open,
    /// who it is sitting with, how fast it gets cleared, and whether that is getting better.
    /// </summary>
    /// <remarks>Has no SQL of its own.</remarks>
    public static class TaskWorkload
    {
        /// <summary>How many tasks the longest-waiting list shows.</summary>
        public const int StuckListSize = 25;

        /// <summary>Weeks in the created-vs-completed trend.</summary>
        public const int TrendWeeks = 8;

        /// <summary>
        /// The person the task is waiting on now. Null when the task is closed or needs no
        /// response.
        /// </summary>
        public static string WhoOwes(TaskRecord t)
        {
            // Build treats the null as not in anyone's queue. A self-task always waits on its
            // recipient, whatever the turn.
            if (!TaskRules.IsOpen(t) || !t.ResponseRequired) return null;
            if (t.IsSelfTask) return TaskNames.Normalize(t.RecName);
            return TaskRules.RecipientsTurn(t)
                ? TaskNames.Normalize(t.RecName)
                : TaskNames.Normalize(t.SenderName);
        }

        /// <summary>
        /// The later of the created and reply dates. A task waits from when it was last worked on,
        /// not from when somebody raised it.
        /// </summary>
        public static DateTime WaitingSince(TaskRecord t)
        {
            // A reply dated before Created is ignored. A task created on day 1 and replied to on
            // day 10 waits from day 10.
            return t.ReplyDate != null && t.ReplyDate.Value > t.Created ? t.ReplyDate.Value : t.Created;
        }

        /// <summary>
        /// The subject, falling back to the document text and then a placeholder.
        /// </summary>
        public static string DisplaySubject(TaskRecord t)
        {
            // This check trims the subject and matches "None" in any case, so " none " also falls
            // back to the document text.
            if (!string.IsNullOrWhiteSpace(t.Subject) && !t.Subject.Trim().Equals("None", StringComparison.OrdinalIgnoreCase))
                return t.Subject.Trim();
            return t.DocumentText.Length > 0 ? t.DocumentText : "(no subject)";
        }

        /// <summary>
        /// touchedSince is optional: when it is null nothing is hidden and HiddenStale is 0.
        /// </summary>
        public static WorkloadSummary Build(IEnumerable<TaskRecord> activeRows, IEnumerable<TaskRecord> completedRows,
            DateTime now, DateTime? touchedSince = null)
        {
            // The rows are materialised because FindSenderCopies, the owed query and the trend
            // count all read them.
            var rows = activeRows.ToList();

            // Drop each sender's own copy of anything already between two people — otherwise
            // every conversation is counted twice.
            var senderCopies = TaskRules.FindSenderCopies(rows);
            // Rows whose WhoOwes result is null or empty drop out here, so everything below counts
            // only work somebody owes.
            var owed = rows
                .Where(t => !senderCopies.Contains(t.IdKey))
                .Select(t => new { Row = t, Person = WhoOwes(t) })
                .Where(x => x.Person != null && x.Person.Length > 0)
                .ToList();

            // Only what has moved since touchedSince counts; the rest is reported as hidden.
            var inView = touchedSince.HasValue
                ? owed.Where(x => WaitingSince(x.Row) >= touchedSince.Value).ToList()
                : owed;

            // Overdue checks and trend weeks use midnight today, while the 30-day cut-off keeps
            // now's time of day.
            var today = now.Date;

            var cutoff = now.AddDays(-30);
            // Only rows flagged complete and carrying a CompletedDate count. Each conversation
            // becomes one chain from its earliest Created to its latest CompletedDate, so a
            // conversation closed across three rows counts once.
            var closedChains = completedRows
                .Where(t => t.CompleteFlag && t.CompletedDate != null)
                .GroupBy(t => t.ConversationId)
                .Select(g => new { Created = g.Min(t => t.Created), Done = g.Max(t => t.CompletedDate.Value) })
                .ToList();
            var recentlyClosed = closedChains.Where(c => c.Done >= cutoff).ToList();

            // Unread counts a New row only when the person owing it is its recipient, so a task
            // waiting on its sender is never counted as unread.
            var result = new WorkloadSummary
            {
                HiddenStale = owed.Count - inView.Count,
                OpenTasks = inView.Count,
                Overdue = inView.Count(x => TaskRules.IsOverdue(x.Row, today)),
                Unread = inView.Count(x => x.Row.New && TaskNames.Same(x.Row.RecName, x.Person)),
                CompletedLast30Days = recentlyClosed.Count,
            };

            // Negative spans are clamped to zero and the average is rounded to one decimal: chains
            // of 2 and 5 days give 3.5. With no recent chains the average stays null, not zero.
            if (recentlyClosed.Count > 0)
                result.AvgDaysToComplete = Math.Round(recentlyClosed.Average(c => Math.Max(0, (c.Done - c.Created).TotalDays)), 1);

            // People with the most overdue work come first, then those with the largest queue,
            // then by name, so ties always sort the same way.
            result.People = inView.GroupBy(x => x.Person)
                .Select(g => new PersonWorkload
                {
                    Person = g.Key,
                    OwesReply = g.Count(),
                    Overdue = g.Count(x => TaskRules.IsOverdue(x.Row, today)),
                    Unread = g.Count(x => x.Row.New && TaskNames.Same(x.Row.RecName, g.Key)),
                    OldestDays = g.Max(x => DaysBetween(WaitingSince(x.Row), now)),
                })
                .OrderByDescending(p => p.Overdue).ThenByDescending(p => p.OwesReply).ThenBy(p => p.Person)
                .ToList();

            // Self-tasks are left out, and From is whichever party is not the one owing. The list
            // is sorted longest-waiting first, with ties broken by IdKey, and cut to
            // StuckListSize.
            result.Stuck = inView.Where(x => !x.Row.IsSelfTask)
                .Select(x => new StuckTask
                {
                    IdKey = x.Row.IdKey,
                    Subject = DisplaySubject(x.Row),
                    WaitingOn = x.Person,
                    From = TaskNames.Same(x.Person, x.Row.RecName) ? TaskNames.Normalize(x.Row.SenderName) : TaskNames.Normalize(x.Row.RecName),
                    DaysWaiting = DaysBetween(WaitingSince(x.Row), now),
                    TargetDate = x.Row.TargetDate,
                    Overdue = TaskRules.IsOverdue(x.Row, today),
                    Document = x.Row.DocumentText,
                })
                .OrderByDescending(s => s.DaysWaiting).ThenBy(s => s.IdKey)
                .Take(StuckListSize).ToList();

            // First created date per conversation, open and closed alike.
            var created = rows.Concat(completedRows)
                .GroupBy(t => t.ConversationId)
                .Select(g => g.Min(t => t.Created))
                .ToList();

            // The Monday of the current week. With i running from 7 down to 0, weeks are added
            // oldest first: the first starts 49 days before this Monday and the last is the
            // current, possibly partial, week. Each bucket includes its start and excludes the
            // next Monday. Created counts every conversation's first date, open or closed;
            // Completed counts the latest completion of each closed chain.
            var thisWeek = WeekStart(today);
            for (int i = TrendWeeks - 1; i >= 0; i--)
            {
                var start = thisWeek.AddDays(-7 * i);
                var end = start.AddDays(7);
                result.Weeks.Add(new WeekTrend
                {
                    WeekStart = start,
                    Created = created.Count(d => d >= start && d < end),
                    Completed = closedChains.Count(c => c.Done >= start && c.Done < end),
                });
            }
            return result;
        }

        /// <summary>Monday of the week this date falls in, so the trend's buckets line up.</summary>
        public static DateTime WeekStart(DateTime day)
        {
            // DayOfWeek numbers Sunday as 0, so adding 6 and taking mod 7 gives the days since
            // Monday: Monday 0, Wednesday 2, Sunday 6.
            int stepsBack = ((int)day.DayOfWeek + 6) % 7;
            return day.Date.AddDays(-stepsBack);
        }

        private static int DaysBetween(DateTime from, DateTime to)
        {
            // Compares dates only, so 23:50 one day to 00:10 the next counts as 1, and a start in
            // the future gives 0 rather than a negative count.
            return Math.Max(0, (int)(to.Date - from.Date).TotalDays);
        }
    }
}
