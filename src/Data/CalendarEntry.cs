/*
 * Describes one task as an all-day calendar event. Only Start is stored and End is always the
 * following day, so moving an entry needs only Start to change.
 */
using System;

namespace PriteMex.Data
{
    /// <summary>
    /// One task shown as a calendar event.
    /// </summary>
    public sealed class CalendarEntry
    {
        public int IdKey { get; set; }
        public string Subject { get; set; }

        /// <summary>The day the event is shown on.</summary>
        public DateTime Start { get; set; }

        /// <summary>
        /// One all-day day — there is no target time in this calendar.
        /// </summary>
        public DateTime End { get { return Start.AddDays(1); } }

        /// <summary>
        /// Always <b>true</b>: a task has a <i>date</i> and nothing else
        /// — never a time of day.
        /// </summary>
        public bool AllDay { get { return true; } }

        /// <summary>
        /// Description, Kind and CanMove are plain values set by whoever builds the entry; nothing
        /// in this class checks them.
        /// </summary>
        public string Description { get; set; }
        public CalendarKind Kind { get; set; }

        /// <summary>
        /// Whether this entry may be moved in the calendar.
        /// </summary>
        public bool CanMove { get; set; }
    }
}
