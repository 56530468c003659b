/*
 * Holds one display row for the two-person task list; the class computes nothing itself.
 */
using System;

namespace PriteMex.Data
{
    /// <summary>
    /// One row of the between-two-people view — tasks between the signed-in user and
    /// one named person.
    /// </summary>
    public sealed class PartyTaskItem
    {
        public int IdKey { get; set; }
        public string Subject { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Document { get; set; }
        /// <summary>
        /// Month is set separately and not derived from Created, so the monthly grouping matches
        /// Created only if the code filling the row sets it that way.
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>The month-by-month view's grouping key.</summary>
        public DateTime Month { get; set; }
        public DateTime? TargetDate { get; set; }
        public DateTime? CompletedDate { get; set; }

        /// <summary>The task's current status, as text.</summary>
        public string Status { get; set; }

        /// <summary>
        /// The numeric state, so a row can be sorted and styled without comparing words.
        /// </summary>
        public int State { get; set; }

        /// <summary>Open and past its date.</summary>
        public bool IsOverdue { get; set; }

        /// <summary>
        /// IsOpen, IsOverdue, State and Status are independent stored values, so they agree with
        /// the dates only as far as the code filling the row makes them.
        /// </summary>
        public bool IsOpen { get; set; }
    }
}
