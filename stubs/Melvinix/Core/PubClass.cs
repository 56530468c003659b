// Stand-in for the Melvinix ERP host: its shared session state (the signed-in user and flags).
namespace melvinix
{
    /// <summary>The host's session: set at sign-in, read by the task module.</summary>
    public static class PubClass
    {
        /// <summary>The signed-in user's name.</summary>
        public static string PUserName { get; set; }

        public static bool TaskSupervisor { get; set; }

        public static bool IsMaster { get; set; }

        /// <summary>The text of the last SMS frmSendSMSC sent; the task form clears and reads it.</summary>
        public static string iTaskMessage { get; set; }
    }
}
