/*
 * A saved task that can be used by hand or repeat on a schedule. It holds the fifteen columns of
 * ToDoTemplates; RepeatText turns the schedule into words for the grid and the preview, Copy gives
 * the editor its own object and FromReader fills one from any data reader.
 */
using System;
using System.Data;

namespace PriteMex.Data
{
    public class TaskTemplate
    {
        public int Id { get; set; }                         // 0 until the store saves it
        public string Name { get; set; }
        public string Owner { get; set; }                   // who made it; only they or a task supervisor may change it
        public bool Shared { get; set; }                    // listed for everyone, not only the owner
        public string Recipients { get; set; }              // "U:name;G:group", see TaskRecurrence.SplitTokens
        public string TaskCode { get; set; }                // becomes the new task's Priority
        public string Subject { get; set; }
        public string Notes { get; set; }
        public bool ResponseRequired { get; set; }
        public int DueInDays { get; set; }                  // target date = run day + this many days
        public TaskRepeat Repeat { get; set; }
        /// <summary>
        /// Weekly: a DayOfWeek number (Sunday 0 .. Saturday 6). Monthly: the day of the month,
        /// 1..31. Null for the other schedules.
        /// </summary>
        public int? RepeatDay { get; set; }
        public DateTime? NextRun { get; set; }              // null: never runs
        public DateTime? LastRun { get; set; }
        public bool Active { get; set; }                    // false pauses the schedule

        // The schedule in words, e.g. "Every weekday" or "Every month on day 15".
        public string RepeatText
        {
            get
            {
                switch (Repeat)
                {
                    case TaskRepeat.Daily: return "Every day";
                    case TaskRepeat.Weekdays: return "Every weekday";
                    // DayOfWeek's names are English whatever the culture, e.g. 1 gives "Every Monday".
                    case TaskRepeat.Weekly: return "Every " + (DayOfWeek)(RepeatDay ?? 1);
                    case TaskRepeat.Monthly: return "Every month on day " + (RepeatDay ?? 1);
                    default: return "Not repeated";
                }
            }
        }

        // Every member is a value or an immutable string, so a member-wise copy is a full copy.
        public TaskTemplate Copy()
        {
            return (TaskTemplate)MemberwiseClone();
        }

        // Reads the columns the store's template queries select; a NULL leaves the default, and
        // a Repeat name that is not a TaskRepeat counts as None.
        internal static TaskTemplate FromReader(IDataRecord r)
        {
            TaskTemplate t = new TaskTemplate();
            for (int i = 0; i < r.FieldCount; i++)
            {
                if (r.IsDBNull(i))
                    continue;

                object value = r.GetValue(i);
                switch (r.GetName(i))
                {
                    case "Id": t.Id = Convert.ToInt32(value); break;
                    case "Name": t.Name = Convert.ToString(value).Trim(); break;
                    case "Owner": t.Owner = Convert.ToString(value).Trim(); break;
                    case "Shared": t.Shared = Convert.ToBoolean(value); break;
                    case "Recipients": t.Recipients = Convert.ToString(value); break;
                    case "TaskCode": t.TaskCode = Convert.ToString(value).Trim(); break;
                    case "Subject": t.Subject = Convert.ToString(value).Trim(); break;
                    case "Notes": t.Notes = Convert.ToString(value); break;
                    case "ResponseRequired": t.ResponseRequired = Convert.ToBoolean(value); break;
                    case "DueInDays": t.DueInDays = Convert.ToInt32(value); break;
                    case "Repeat":
                        TaskRepeat repeat;
                        t.Repeat = Enum.TryParse(Convert.ToString(value).Trim(), true, out repeat) ? repeat : TaskRepeat.None;
                        break;
                    case "RepeatDay": t.RepeatDay = Convert.ToInt32(value); break;
                    case "NextRun": t.NextRun = Convert.ToDateTime(value); break;
                    case "LastRun": t.LastRun = Convert.ToDateTime(value); break;
                    case "Active": t.Active = Convert.ToBoolean(value); break;
                }
            }
            return t;
        }
    }
}
