/*
 * The template helpers: when a schedule runs next, the "U:name;G:group" recipient list the
 * templates store, turning a due template into a NewTask, and who may change a template.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriteMex.Data
{
    public static class TaskRecurrence
    {
        /// <summary>
        /// Every scheduled task is created at this time of day, so it is there when work starts.
        /// </summary>
        public static readonly TimeSpan RunTime = TimeSpan.FromHours(7);

        // The prefixes frmTaskN and frmTaskTemplates give their token values.
        private const string UserPrefix = "U:";
        private const string GroupPrefix = "G:";

        /// <summary>
        /// The first run strictly after now, at RunTime on a day the schedule falls on; null for
        /// None. For example, Daily at 07:00 exactly gives tomorrow 07:00, and Monthly on day 31
        /// runs on the 30th in a 30-day month.
        /// </summary>
        public static DateTime? NextRun(TaskRepeat repeat, int? repeatDay, DateTime now)
        {
            // Two months of days always reach a match for a day the schedule can fall on.
            for (DateTime day = now.Date; day <= now.Date.AddDays(62); day = day.AddDays(1))
                if (day + RunTime > now && FallsOn(repeat, repeatDay, day))
                    return day + RunTime;
            return null;
        }

        private static bool FallsOn(TaskRepeat repeat, int? repeatDay, DateTime day)
        {
            switch (repeat)
            {
                case TaskRepeat.Daily: return true;
                case TaskRepeat.Weekdays: return day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday;
                // A weekly template with no day runs on Mondays.
                case TaskRepeat.Weekly: return (int)day.DayOfWeek == (repeatDay ?? 1);
                case TaskRepeat.Monthly: return day.Day == Math.Min(repeatDay ?? 1, DateTime.DaysInMonth(day.Year, day.Month));
                default: return false;
            }
        }

        // The stored list as token values, prefixes kept so they equal the token editors' values.
        // Only ';' separates, so a group name may hold a comma.
        public static IEnumerable<string> SplitTokens(string recipients)
        {
            return Tidy((recipients ?? "").Split(';'));
        }

        public static string JoinTokens(IEnumerable<string> tokens)
        {
            return string.Join(";", Tidy(tokens));
        }

        private static IEnumerable<string> Tidy(IEnumerable<string> tokens)
        {
            return tokens.Where(s => s != null).Select(s => s.Trim()).Where(s => s.Length > 0);
        }

        public static List<string> UserNames(string recipients)
        {
            return Unprefixed(recipients, UserPrefix).ToList();
        }

        public static IEnumerable<string> GroupNames(string recipients)
        {
            return Unprefixed(recipients, GroupPrefix);
        }

        private static IEnumerable<string> Unprefixed(string recipients, string prefix)
        {
            return SplitTokens(recipients)
                .Where(s => s.StartsWith(prefix, StringComparison.Ordinal))
                .Select(s => s.Substring(prefix.Length));
        }

        /// <summary>
        /// The task a due template creates, the way frmTaskN fills one from a template: the owner
        /// sends it, the name stands in for a blank subject and the first group is kept.
        /// </summary>
        public static NewTask ToNewTask(TaskTemplate t, List<string> recipients, DateTime plannedDay)
        {
            return new NewTask
            {
                Sender = t.Owner,
                Recipients = recipients,
                Priority = t.TaskCode,
                TargetDate = plannedDay.Date.AddDays(Math.Max(0, t.DueInDays)),
                Subject = string.IsNullOrWhiteSpace(t.Subject) ? t.Name : t.Subject,
                Notes = t.Notes,
                ResponseRequired = t.ResponseRequired,
                GroupName = GroupNames(t.Recipients).FirstOrDefault()
            };
        }

        public static bool CanEdit(TaskTemplate t, string user, bool isTaskSupervisor)
        {
            return isTaskSupervisor || TaskNames.Same(t.Owner, user);
        }
    }
}
