/*
 * Numeric codes for task folders, task states and repeat schedules; a name shared between these
 * enums doesn't carry the same number in each.
 */
namespace PriteMex.Data {
    public enum TaskFolder {
        New      = 0,
        MyTurn   = 1,
        Waiting  = 2,
        Info     = 3,
        SentByMe = 4,
        Closed   = 5,
        Completed = 6,
    }

    /// <summary>
    /// Has no SentByMe, so Closed is 4 here but 5 in TaskFolder.
    /// </summary>
    public enum TaskState {
        Unread   = 0,
        MyTurn   = 1,
        Waiting  = 2,
        Info     = 3,
        Closed   = 4,
        Completed = 5,
    }

    public enum TaskRepeat {
        None     = 0,
        Daily    = 1,
        Weekdays = 2,
        Weekly   = 3,
        Monthly  = 4,
    }
}
