// The start of PriteMex. It does the Melvinix ERP host's part and no more: signs a user in from
// its arguments, then opens the Task Manager with the desktop alerts, one party's tasks, or a new
// task about a document.
using System;
using System.Drawing;
using System.Windows.Forms;
using MelvinixCore;
using melvinix;

namespace PriteMex.Example
{
    internal static class Program
    {
        private const string Usage =
            "usage: PriteMex.Example.exe USER [--supervisor]\n" +
            "       PriteMex.Example.exe USER [--supervisor] --party CUST|SUP number name\n" +
            "       PriteMex.Example.exe USER [--supervisor] --task TYPE number CUST/n|SUP/n name";

        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length == 0 || args[0].StartsWith("--"))
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            // Sign-in: what the ERP does before any module runs.
            PubClass.PUserName = args[0];
            PubClass.TaskSupervisor = PubClass.IsMaster = Array.IndexOf(args, "--supervisor") > 0;

            int party = Array.IndexOf(args, "--party");
            int task = Array.IndexOf(args, "--task");
            if ((party > 0 && args.Length < party + 4) || (task > 0 && args.Length < task + 5))
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (party > 0)
            {
                ShowParty(args[party + 1], args[party + 2], args[party + 3]);
            }
            else if (task > 0)
            {
                StartTask(args[task + 1], args[task + 2], args[task + 3], args[task + 4]);
            }
            else
            {
                RunTaskManager();
            }

            return 0;
        }

        /// <summary>The Task Manager, with the notifier polling for alerts while it is open.</summary>
        private static void RunTaskManager()
        {
            using (var main = new frmTasksMain())
            using (var notifier = new TaskNotifier())
            {
                main.Shown += (s, e) => notifier.Start(main);
                main.FormClosed += (s, e) => notifier.Stop();
                Application.Run(main);
            }
        }

        /// <summary>One customer's or supplier's tasks, as a host screen would embed them.</summary>
        private static void ShowParty(string prefix, string number, string name)
        {
            IPartyTasksView view = new ctrlPartyTasks();
            using (var form = new Form { Text = $"Tasks: {prefix} {number} {name}", ClientSize = new Size(1000, 650) })
            {
                view.View.Dock = DockStyle.Fill;
                form.Controls.Add(view.View);
                form.Load += (s, e) => view.ShowParty(prefix, number, name);
                Application.Run(form);
            }
        }

        /// <summary>A new task about a document, started as the ERP's document screens start one.</summary>
        private static void StartTask(string type, string number, string custSup, string name)
        {
            ITaskForm form = new frmTaskN();
            form.iAction = 1;
            form.iTransactionType = type;
            form.iTransactionNumber = number;
            form.iCustSupNumber = custSup;
            form.iName = name;
            form.IsfromMainTask = false;
            form.StartPosition = FormStartPosition.CenterScreen;
            if (form.ShowDialog() == DialogResult.OK)
            {
                Console.WriteLine("Sent task " + form.iIdKey);
            }
        }
    }
}
