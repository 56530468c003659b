/*
 * Modal reply dialog: the caller fills it with SetTask, shows it, and reads ReplyText only after
 * an OK result. btnSend_Click sets ReplyText after trimming the input and rejecting blank text.
 * Ctrl+Enter goes through that same handler, and Cancel or Escape closes the dialog without
 * setting ReplyText.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace PriteMex
{
    public class frmQuickReply : XtraForm
    {
        public frmQuickReply()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stays null unless Send accepted non-blank text.
        /// </summary>
        public string ReplyText { get; private set; }

        public void SetTask(string taskLine, string thread)
        {
            lblTask.Text = taskLine;
            // Whitespace-only threads show a placeholder instead of an empty box.
            memThread.Text = string.IsNullOrWhiteSpace(thread)
                ? "No replies yet."
                : thread;
        }

        private void frmQuickReply_Load(object sender, EventArgs e)
        {
            btnSend.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_comment");
            ActiveControl = memReply;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Null counts as empty, so "  ok \n" becomes "ok" while "   " is rejected.
            string text = (memReply.Text ?? "").Trim();
            if (text.Length == 0)
            {
                TaskUi.Warn(this, "Write your reply first.");
                memReply.Focus();
                return;
            }

            ReplyText = text;
            // On a modal form, setting DialogResult also closes it.
            DialogResult = DialogResult.OK;
        }

        private void memReply_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && e.Control)
            {
                // Without this, Enter would add a newline to the memo before the reply is sent.
                e.SuppressKeyPress = true;
                btnSend.PerformClick();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblTask = new DevExpress.XtraEditors.LabelControl();
            lblThread = new DevExpress.XtraEditors.LabelControl();
            memThread = new DevExpress.XtraEditors.MemoEdit();
            lblReply = new DevExpress.XtraEditors.LabelControl();
            memReply = new DevExpress.XtraEditors.MemoEdit();
            pnlButtons = new DevExpress.XtraEditors.PanelControl();
            btnSend = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)memThread.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)memReply.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pnlButtons).BeginInit();
            pnlButtons.SuspendLayout();
            SuspendLayout();
            lblTask.Appearance.Font = new Font("Segoe UI Semibold", 11F);
            lblTask.Appearance.Options.UseFont = true;
            lblTask.Appearance.Options.UseTextOptions = true;
            lblTask.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            lblTask.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            lblTask.Dock = DockStyle.Top;
            lblTask.Location = new Point(12, 12);
            lblTask.Name = "lblTask";
            lblTask.Padding = new Padding(0, 0, 0, 8);
            lblTask.Size = new Size(456, 28);
            lblTask.TabIndex = 0;
            lblTask.Text = "Task";
            lblThread.Dock = DockStyle.Top;
            lblThread.Location = new Point(12, 40);
            lblThread.Name = "lblThread";
            lblThread.Padding = new Padding(0, 0, 0, 4);
            lblThread.Size = new Size(456, 17);
            lblThread.TabIndex = 1;
            lblThread.Text = "Conversation";
            memThread.Dock = DockStyle.Top;
            memThread.Location = new Point(12, 57);
            memThread.Name = "memThread";
            memThread.Properties.ReadOnly = true;
            memThread.Size = new Size(456, 120);
            memThread.TabIndex = 2;
            memThread.TabStop = false;
            lblReply.Dock = DockStyle.Top;
            lblReply.Location = new Point(12, 177);
            lblReply.Name = "lblReply";
            lblReply.Padding = new Padding(0, 10, 0, 4);
            lblReply.Size = new Size(456, 31);
            lblReply.TabIndex = 3;
            lblReply.Text = "Your reply to everyone on the task (Ctrl+Enter sends)";
            memReply.Dock = DockStyle.Fill;
            memReply.Location = new Point(12, 208);
            memReply.Name = "memReply";
            memReply.Size = new Size(456, 100);
            memReply.TabIndex = 4;
            memReply.KeyDown += new KeyEventHandler(memReply_KeyDown);
            pnlButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            pnlButtons.Controls.Add(btnSend);
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Location = new Point(12, 308);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Size = new Size(456, 44);
            pnlButtons.TabIndex = 5;
            btnSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSend.ImageOptions.SvgImageSize = new Size(16, 16);
            btnSend.Location = new Point(250, 10);
            btnSend.Name = "btnSend";
            btnSend.Size = new Size(110, 30);
            btnSend.TabIndex = 0;
            btnSend.Text = "Send reply";
            btnSend.Click += new EventHandler(btnSend_Click);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(366, 10);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(90, 30);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(480, 364);
            Controls.Add(memReply);
            Controls.Add(lblReply);
            Controls.Add(memThread);
            Controls.Add(lblThread);
            Controls.Add(lblTask);
            Controls.Add(pnlButtons);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(420, 360);
            Name = "frmQuickReply";
            Padding = new Padding(12);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Quick reply";
            TopMost = true;
            Load += new EventHandler(frmQuickReply_Load);
            ((System.ComponentModel.ISupportInitialize)memThread.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)memReply.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)pnlButtons).EndInit();
            pnlButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private LabelControl lblTask;
        private LabelControl lblThread;
        private MemoEdit memThread;
        private LabelControl lblReply;
        private MemoEdit memReply;
        private PanelControl pnlButtons;
        private SimpleButton btnSend;
        private SimpleButton btnCancel;
    }
}
