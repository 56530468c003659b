// Stand-in for the Melvinix ERP host: the base of its stand-in screens, which only show which
// record they were asked to open or start.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelvinixCore
{
    /// <summary>
    /// A plain screen: on load its title becomes "screen: record" and its one line of text the
    /// record, both from Describe, which reads the properties the caller set.
    /// </summary>
    public class ErpScreen : Form
    {
        protected readonly Label Line = new Label { Dock = DockStyle.Fill, Padding = new Padding(8) };

        public ErpScreen(string title)
        {
            Text = title;
            ClientSize = new Size(460, 120);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(Line);
        }

        protected virtual string Describe()
        {
            return "";
        }

        protected override void OnLoad(EventArgs e)
        {
            string what = Describe();
            Text += ": " + what;
            Line.Text = what;
            base.OnLoad(e);
        }
    }

    /// <summary>A screen that views one record named when it is made (invoice, item, job card).</summary>
    public class frmViewRecord : ErpScreen
    {
        private readonly string _what;

        public frmViewRecord(string title, string what) : base(title)
        {
            _what = what;
        }

        protected override string Describe()
        {
            return _what;
        }
    }
}
