/*
 * Turns one task record and its conversation into a flat set of ready-made strings, then lays
 * those strings out on an A4 XtraReport card. TaskPrintModel.Create does all the formatting and
 * filtering for the given user, so the report only binds bracketed field names like [Subject] or
 * [PrivateReplies] to label text. The private-replies heading and body are hidden by an expression
 * when that string is empty. Build the model first and give it to the report as its data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using PriteMex.Data;

namespace PriteMex.Reports
{
    /// <summary>
    /// Strings-only model for the task report.
    /// </summary>
    public class TaskPrintModel
    {
        /// <summary>
        /// Every field is already-formatted text. Each property name must match a bracketed field
        /// in the report's expression bindings, so renaming one leaves its label blank.
        /// </summary>
        public string Subject       { get; set; }
        public string From          { get; set; }
        public string To            { get; set; }
        public string Created       { get; set; }
        public string Target        { get; set; }
        public string TaskCode      { get; set; }
        public string Document      { get; set; }
        public string Name          { get; set; }
        public string Status        { get; set; }
        public string Notes         { get; set; }
        public string Thread        { get; set; }
        public string PrivateReplies { get; set; }
        public string PrintedBy     { get; set; }

        /// <summary>
        /// Builds the model for one user. Private replies, the "Waiting on" party and the
        /// printed-by line all depend on who that user is.
        /// </summary>
        public static TaskPrintModel Create(
            TaskRecord row, IList<TaskRecord> conversation, string thread, string user)
        {
            // Private replies: the sender sees all of them, anyone else only
            // those under this task's key.
            IEnumerable<TaskRecord> privates =
                TaskNames.Same(row.SenderName, user)
                    ? conversation.Where(r => !r.IsSelfTask)
                    : conversation.Where(
                          r => r.IdKey == row.IdKey && !r.IsSelfTask);

            // Each private reply that has notes becomes a "With <other party>:" line, its text,
            // and a blank line. The final TrimEnd removes the last blank line. It also turns the
            // result into "" when no reply has notes, which hides that section.
            var privateReplies = new StringBuilder();
            foreach (TaskRecord r in privates)
            {
                // Replies with blank notes add nothing, not even their header line.
                if (string.IsNullOrWhiteSpace(r.PersonalNotes)) continue;
                privateReplies.AppendLine(
                    "With " + TaskRules.OtherParty(r, user) + ":");
                privateReplies.AppendLine(r.PersonalNotes.TrimEnd());
                privateReplies.AppendLine();
            }

            // TaskRules.StateFor gives the state as this user sees it. Any state not listed here
            // prints as "Open".
            string status;
            switch (TaskRules.StateFor(row, user))
            {
                case TaskState.Completed: status = "Completed"; break;
                case TaskState.Closed:    status = "Closed";    break;
                case TaskState.Info:      status = "Info only";  break;
                // Only the waiting state names a person: the party other than the user on this
                // record.
                case TaskState.Waiting:
                    status = "Waiting on "
                        + TaskRules.OtherParty(row, user);
                    break;
                default: status = "Open"; break;
            }

            // For To, recipients that TaskNames.Same matches to the sender are removed, and the
            // rest are joined with ", ". For example, sender A with recipients A, B and C gives
            // "B, C". If only A remains, the normalized RecName is printed instead. Target stays
            // "" when there is no date. PrintedBy records the time the model was built, not the
            // time it prints.
            return new TaskPrintModel
            {
                Subject = string.IsNullOrWhiteSpace(row.Subject)
                    ? "(no subject)" : row.Subject,
                From = TaskNames.Normalize(row.SenderName),
                To = string.Join(", ",
                    TaskRules.ParseRecipients(row.Recipients)
                        .Where(n => !TaskNames.Same(n, row.SenderName))
                        .DefaultIfEmpty(TaskNames.Normalize(row.RecName))),
                Created = row.Created.ToString("g"),
                Target = row.TargetDate.HasValue
                    ? row.TargetDate.Value.ToString("d") : "",
                TaskCode = row.Priority,
                Document = row.DocumentText,
                Name = row.Name,
                Status = status,
                Notes = (row.Notes ?? "").TrimEnd(),
                Thread = (thread ?? "").TrimEnd(),
                PrivateReplies = privateReplies.ToString().TrimEnd(),
                PrintedBy = "Printed by " + TaskNames.Normalize(user)
                    + " on " + DateTime.Now.ToString("g")
            };
        }
    }

    /// <summary>
    /// Printable task card.
    /// </summary>
    public class rptTaskN : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Controls use fixed positions in report units. Labels marked CanGrow grow to fit long
        /// text, so notes, the conversation or private replies can run onto more pages.
        /// </summary>
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.XRLabel lblTitle;
        private DevExpress.XtraReports.UI.XRLabel lblSubject;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.XRLabel capFrom;
        private DevExpress.XtraReports.UI.XRLabel valFrom;
        private DevExpress.XtraReports.UI.XRLabel capCreated;
        private DevExpress.XtraReports.UI.XRLabel valCreated;
        private DevExpress.XtraReports.UI.XRLabel capTo;
        private DevExpress.XtraReports.UI.XRLabel valTo;
        private DevExpress.XtraReports.UI.XRLabel capTask;
        private DevExpress.XtraReports.UI.XRLabel valTask;
        private DevExpress.XtraReports.UI.XRLabel capTarget;
        private DevExpress.XtraReports.UI.XRLabel valTarget;
        private DevExpress.XtraReports.UI.XRLabel capDocument;
        private DevExpress.XtraReports.UI.XRLabel valDocument;
        private DevExpress.XtraReports.UI.XRLabel capName;
        private DevExpress.XtraReports.UI.XRLabel valName;
        private DevExpress.XtraReports.UI.XRLabel capStatus;
        private DevExpress.XtraReports.UI.XRLabel valStatus;
        private DevExpress.XtraReports.UI.XRLabel headNotes;
        private DevExpress.XtraReports.UI.XRLabel valNotes;
        private DevExpress.XtraReports.UI.XRLabel headThread;
        private DevExpress.XtraReports.UI.XRLabel valThread;
        private DevExpress.XtraReports.UI.XRLabel headPrivate;
        private DevExpress.XtraReports.UI.XRLabel valPrivate;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        private DevExpress.XtraReports.UI.XRLabel lblPrintedBy;
        private DevExpress.XtraReports.UI.XRPageInfo pageInfo;

        /// <summary>
        /// Only builds the layout. Every value comes from bindings against the data source's
        /// fields.
        /// </summary>
        public rptTaskN()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit dispose. The base report is disposed
            // in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            lblTitle = new DevExpress.XtraReports.UI.XRLabel();
            lblSubject = new DevExpress.XtraReports.UI.XRLabel();
            Detail = new DevExpress.XtraReports.UI.DetailBand();
            capFrom = new DevExpress.XtraReports.UI.XRLabel();
            valFrom = new DevExpress.XtraReports.UI.XRLabel();
            capCreated = new DevExpress.XtraReports.UI.XRLabel();
            valCreated = new DevExpress.XtraReports.UI.XRLabel();
            capTo = new DevExpress.XtraReports.UI.XRLabel();
            valTo = new DevExpress.XtraReports.UI.XRLabel();
            capTask = new DevExpress.XtraReports.UI.XRLabel();
            valTask = new DevExpress.XtraReports.UI.XRLabel();
            capTarget = new DevExpress.XtraReports.UI.XRLabel();
            valTarget = new DevExpress.XtraReports.UI.XRLabel();
            capDocument = new DevExpress.XtraReports.UI.XRLabel();
            valDocument = new DevExpress.XtraReports.UI.XRLabel();
            capName = new DevExpress.XtraReports.UI.XRLabel();
            valName = new DevExpress.XtraReports.UI.XRLabel();
            capStatus = new DevExpress.XtraReports.UI.XRLabel();
            valStatus = new DevExpress.XtraReports.UI.XRLabel();
            headNotes = new DevExpress.XtraReports.UI.XRLabel();
            valNotes = new DevExpress.XtraReports.UI.XRLabel();
            headThread = new DevExpress.XtraReports.UI.XRLabel();
            valThread = new DevExpress.XtraReports.UI.XRLabel();
            headPrivate = new DevExpress.XtraReports.UI.XRLabel();
            valPrivate = new DevExpress.XtraReports.UI.XRLabel();
            PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            lblPrintedBy = new DevExpress.XtraReports.UI.XRLabel();
            pageInfo = new DevExpress.XtraReports.UI.XRPageInfo();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // TopMargin
            // 
            this.TopMargin.HeightF = 50F;
            this.TopMargin.Name = "TopMargin";
            // 
            // BottomMargin
            // 
            this.BottomMargin.HeightF = 50F;
            this.BottomMargin.Name = "BottomMargin";
            // 
            // ReportHeader
            // 
            this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblTitle,
            this.lblSubject});
            this.ReportHeader.HeightF = 70F;
            this.ReportHeader.Name = "ReportHeader";
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new DevExpress.Drawing.DXFont("Arial", 9F);
            this.lblTitle.ForeColor = System.Drawing.Color.Gray;
            this.lblTitle.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.SizeF = new System.Drawing.SizeF(727F, 18F);
            this.lblTitle.Text = "Melvinix task";
            // 
            // lblSubject
            // 
            this.lblSubject.CanGrow = true;
            this.lblSubject.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Subject]")});
            this.lblSubject.Font = new DevExpress.Drawing.DXFont("Arial", 16F, DevExpress.Drawing.DXFontStyle.Bold);
            this.lblSubject.LocationFloat = new DevExpress.Utils.PointFloat(0F, 20F);
            this.lblSubject.Multiline = true;
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.SizeF = new System.Drawing.SizeF(727F, 34F);
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.capFrom,
            this.valFrom,
            this.capCreated,
            this.valCreated,
            this.capTo,
            this.valTo,
            this.capTask,
            this.valTask,
            this.capTarget,
            this.valTarget,
            this.capDocument,
            this.valDocument,
            this.capName,
            this.valName,
            this.capStatus,
            this.valStatus,
            this.headNotes,
            this.valNotes,
            this.headThread,
            this.valThread,
            this.headPrivate,
            this.valPrivate});
            this.Detail.Font = new DevExpress.Drawing.DXFont("Arial", 9.75F);
            this.Detail.HeightF = 310F;
            this.Detail.Name = "Detail";
            // 
            // capFrom
            // 
            this.capFrom.ForeColor = System.Drawing.Color.Gray;
            this.capFrom.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.capFrom.Name = "capFrom";
            this.capFrom.SizeF = new System.Drawing.SizeF(120F, 23F);
            this.capFrom.Text = "From";
            // 
            // valFrom
            // 
            this.valFrom.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[From]")});
            this.valFrom.LocationFloat = new DevExpress.Utils.PointFloat(120F, 0F);
            this.valFrom.Name = "valFrom";
            this.valFrom.SizeF = new System.Drawing.SizeF(240F, 23F);
            // 
            // capCreated
            // 
            this.capCreated.ForeColor = System.Drawing.Color.Gray;
            this.capCreated.LocationFloat = new DevExpress.Utils.PointFloat(380F, 0F);
            this.capCreated.Name = "capCreated";
            this.capCreated.SizeF = new System.Drawing.SizeF(110F, 23F);
            this.capCreated.Text = "Created";
            // 
            // valCreated
            // 
            this.valCreated.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Created]")});
            this.valCreated.LocationFloat = new DevExpress.Utils.PointFloat(490F, 0F);
            this.valCreated.Name = "valCreated";
            this.valCreated.SizeF = new System.Drawing.SizeF(237F, 23F);
            // 
            // capTo
            // 
            this.capTo.ForeColor = System.Drawing.Color.Gray;
            this.capTo.LocationFloat = new DevExpress.Utils.PointFloat(0F, 25F);
            this.capTo.Name = "capTo";
            this.capTo.SizeF = new System.Drawing.SizeF(120F, 23F);
            this.capTo.Text = "To";
            // 
            // valTo
            // 
            this.valTo.CanGrow = true;
            this.valTo.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[To]")});
            this.valTo.LocationFloat = new DevExpress.Utils.PointFloat(120F, 25F);
            this.valTo.Multiline = true;
            this.valTo.Name = "valTo";
            this.valTo.SizeF = new System.Drawing.SizeF(607F, 23F);
            // 
            // capTask
            // 
            this.capTask.ForeColor = System.Drawing.Color.Gray;
            this.capTask.LocationFloat = new DevExpress.Utils.PointFloat(0F, 50F);
            this.capTask.Name = "capTask";
            this.capTask.SizeF = new System.Drawing.SizeF(120F, 23F);
            this.capTask.Text = "Task";
            // 
            // valTask
            // 
            this.valTask.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[TaskCode]")});
            this.valTask.LocationFloat = new DevExpress.Utils.PointFloat(120F, 50F);
            this.valTask.Name = "valTask";
            this.valTask.SizeF = new System.Drawing.SizeF(240F, 23F);
            // 
            // capTarget
            // 
            this.capTarget.ForeColor = System.Drawing.Color.Gray;
            this.capTarget.LocationFloat = new DevExpress.Utils.PointFloat(380F, 50F);
            this.capTarget.Name = "capTarget";
            this.capTarget.SizeF = new System.Drawing.SizeF(110F, 23F);
            this.capTarget.Text = "Target date";
            // 
            // valTarget
            // 
            this.valTarget.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Target]")});
            this.valTarget.LocationFloat = new DevExpress.Utils.PointFloat(490F, 50F);
            this.valTarget.Name = "valTarget";
            this.valTarget.SizeF = new System.Drawing.SizeF(237F, 23F);
            // 
            // capDocument
            // 
            this.capDocument.ForeColor = System.Drawing.Color.Gray;
            this.capDocument.LocationFloat = new DevExpress.Utils.PointFloat(0F, 75F);
            this.capDocument.Name = "capDocument";
            this.capDocument.SizeF = new System.Drawing.SizeF(120F, 23F);
            this.capDocument.Text = "Linked to";
            // 
            // valDocument
            // 
            this.valDocument.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Document]")});
            this.valDocument.LocationFloat = new DevExpress.Utils.PointFloat(120F, 75F);
            this.valDocument.Name = "valDocument";
            this.valDocument.SizeF = new System.Drawing.SizeF(240F, 23F);
            // 
            // capName
            // 
            this.capName.ForeColor = System.Drawing.Color.Gray;
            this.capName.LocationFloat = new DevExpress.Utils.PointFloat(380F, 75F);
            this.capName.Name = "capName";
            this.capName.SizeF = new System.Drawing.SizeF(110F, 23F);
            this.capName.Text = "Customer / supplier";
            // 
            // valName
            // 
            this.valName.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Name]")});
            this.valName.LocationFloat = new DevExpress.Utils.PointFloat(490F, 75F);
            this.valName.Name = "valName";
            this.valName.SizeF = new System.Drawing.SizeF(237F, 23F);
            // 
            // capStatus
            // 
            this.capStatus.ForeColor = System.Drawing.Color.Gray;
            this.capStatus.LocationFloat = new DevExpress.Utils.PointFloat(0F, 100F);
            this.capStatus.Name = "capStatus";
            this.capStatus.SizeF = new System.Drawing.SizeF(120F, 23F);
            this.capStatus.Text = "Status";
            // 
            // valStatus
            // 
            this.valStatus.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Status]")});
            this.valStatus.LocationFloat = new DevExpress.Utils.PointFloat(120F, 100F);
            this.valStatus.Name = "valStatus";
            this.valStatus.SizeF = new System.Drawing.SizeF(607F, 23F);
            // 
            // headNotes
            // 
            this.headNotes.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.headNotes.Font = new DevExpress.Drawing.DXFont("Arial", 10F, DevExpress.Drawing.DXFontStyle.Bold);
            this.headNotes.LocationFloat = new DevExpress.Utils.PointFloat(0F, 135F);
            this.headNotes.Name = "headNotes";
            this.headNotes.SizeF = new System.Drawing.SizeF(727F, 23F);
            this.headNotes.Text = "Task notes";
            // 
            // valNotes
            // 
            this.valNotes.CanGrow = true;
            this.valNotes.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Notes]")});
            this.valNotes.LocationFloat = new DevExpress.Utils.PointFloat(0F, 160F);
            this.valNotes.Multiline = true;
            this.valNotes.Name = "valNotes";
            this.valNotes.SizeF = new System.Drawing.SizeF(727F, 23F);
            // 
            // headThread
            // 
            this.headThread.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.headThread.Font = new DevExpress.Drawing.DXFont("Arial", 10F, DevExpress.Drawing.DXFontStyle.Bold);
            this.headThread.LocationFloat = new DevExpress.Utils.PointFloat(0F, 195F);
            this.headThread.Name = "headThread";
            this.headThread.SizeF = new System.Drawing.SizeF(727F, 23F);
            this.headThread.Text = "Conversation";
            // 
            // valThread
            // 
            this.valThread.CanGrow = true;
            this.valThread.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Thread]")});
            this.valThread.LocationFloat = new DevExpress.Utils.PointFloat(0F, 220F);
            this.valThread.Multiline = true;
            this.valThread.Name = "valThread";
            this.valThread.SizeF = new System.Drawing.SizeF(727F, 23F);
            // 
            // headPrivate
            // 
            this.headPrivate.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.headPrivate.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[PrivateReplies] != \'\'")});
            this.headPrivate.Font = new DevExpress.Drawing.DXFont("Arial", 10F, DevExpress.Drawing.DXFontStyle.Bold);
            this.headPrivate.LocationFloat = new DevExpress.Utils.PointFloat(0F, 255F);
            this.headPrivate.Name = "headPrivate";
            this.headPrivate.SizeF = new System.Drawing.SizeF(727F, 23F);
            this.headPrivate.Text = "Private replies";
            // 
            // valPrivate
            // 
            this.valPrivate.CanGrow = true;
            this.valPrivate.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[PrivateReplies]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[PrivateReplies] != \'\'")});
            this.valPrivate.LocationFloat = new DevExpress.Utils.PointFloat(0F, 280F);
            this.valPrivate.Multiline = true;
            this.valPrivate.Name = "valPrivate";
            this.valPrivate.SizeF = new System.Drawing.SizeF(727F, 23F);
            // 
            // PageFooter
            // 
            this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblPrintedBy,
            this.pageInfo});
            this.PageFooter.HeightF = 30F;
            this.PageFooter.Name = "PageFooter";
            // 
            // lblPrintedBy
            // 
            this.lblPrintedBy.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[PrintedBy]")});
            this.lblPrintedBy.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.lblPrintedBy.ForeColor = System.Drawing.Color.Gray;
            this.lblPrintedBy.LocationFloat = new DevExpress.Utils.PointFloat(0F, 5F);
            this.lblPrintedBy.Name = "lblPrintedBy";
            this.lblPrintedBy.SizeF = new System.Drawing.SizeF(500F, 20F);
            // 
            // pageInfo
            // 
            this.pageInfo.Font = new DevExpress.Drawing.DXFont("Arial", 8F);
            this.pageInfo.ForeColor = System.Drawing.Color.Gray;
            this.pageInfo.LocationFloat = new DevExpress.Utils.PointFloat(527F, 5F);
            this.pageInfo.Name = "pageInfo";
            this.pageInfo.SizeF = new System.Drawing.SizeF(200F, 20F);
            this.pageInfo.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.pageInfo.TextFormatString = "Page {0} of {1}";
            // 
            // rptTaskN
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.TopMargin,
            this.BottomMargin,
            this.ReportHeader,
            this.Detail,
            this.PageFooter});
            this.Font = new DevExpress.Drawing.DXFont("Arial", 9.75F);
            this.Margins = new DevExpress.Drawing.DXMargins(50F, 50F, 50F, 50F);
            this.PaperKind = DevExpress.Drawing.Printing.DXPaperKind.A4;
            this.Version = "25.2";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}
