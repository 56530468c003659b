// Stand-in for the Melvinix ERP host: its SMS screen. No SMS leaves the machine; Send only hands
// the message to PubClass.iTaskMessage, as the real screen does for the task form.
using System.Windows.Forms;

namespace MelvinixCore
{
    public class frmSendSMSC : ErpScreen
    {
        private readonly TextBox txtMessage = new TextBox { Dock = DockStyle.Fill, Multiline = true };

        public bool IsFromTask { get; set; }
        public bool IsCustomer { get; set; }
        public bool IsSupplier { get; set; }
        /// <summary>The customer's number, or the supplier's when IsSupplier.</summary>
        public string CustNumber { get; set; }

        public frmSendSMSC() : base("Send SMS")
        {
            var btnSend = new Button { Text = "Send", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { btnSend, btnCancel });
            btnSend.Click += (s, e) => melvinix.PubClass.iTaskMessage = txtMessage.Text;

            Line.Dock = DockStyle.Top;
            Line.Height = 30;
            ClientSize = new System.Drawing.Size(460, 200);
            Controls.Add(buttons);
            Controls.Add(txtMessage);
            // Docked last, so the message box takes what the line and the buttons leave.
            txtMessage.BringToFront();
            AcceptButton = btnSend;
            CancelButton = btnCancel;
        }

        protected override string Describe()
        {
            return "to " + (IsSupplier ? "supplier " : "customer ") + CustNumber;
        }
    }
}
