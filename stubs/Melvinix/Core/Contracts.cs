// Stand-in for the Melvinix ERP host: the contracts through which it opens the task module's screens.
using System.Windows.Forms;

namespace MelvinixCore
{
    /// <summary>A task form the host can open or start about a document.</summary>
    public interface ITaskForm
    {
        /// <summary>1 or less starts a new task; higher opens iIdKey.</summary>
        int iAction { get; set; }
        /// <summary>The task to open; after ShowDialog returns OK, the new task's id.</summary>
        int iIdKey { get; set; }
        /// <summary>The document the task is about, e.g. "INVOICE" and "1001".</summary>
        string iTransactionType { get; set; }
        string iTransactionNumber { get; set; }
        /// <summary>"CUST/number" or "SUP/number".</summary>
        string iCustSupNumber { get; set; }
        string iName { get; set; }
        string AdditionalRecipient { get; set; }
        bool IsfromMainTask { get; set; }

        bool TopMost { get; set; }
        FormStartPosition StartPosition { get; set; }
        FormBorderStyle FormBorderStyle { get; set; }
        void BringToFront();
        void Show();
        DialogResult ShowDialog();
    }

    /// <summary>One customer's or supplier's tasks, embedded in a host screen.</summary>
    public interface IPartyTasksView
    {
        /// <summary>The control to place on the host screen.</summary>
        Control View { get; }

        /// <summary>Shows the tasks of a party; prefix "CUST" or "SUP".</summary>
        void ShowParty(string prefix, string number, string name);
    }
}
