/*
 * Creates, shows and acts on one task. On load it fills the people and task-type lists, then
 * either starts a blank task from the caller's properties or loads an existing one by id. LoadTask
 * sets _row, _conversation and the private threads, snapshots the details for DetailsChanged, and
 * ends in SetCommands, which shows or hides every button from IsSender, CanManage and TaskRules.
 * Each action writes through _store, then either reloads with markRead false or sets
 * _closingConfirmed and closes, so FormClosing doesn't ask. The document buttons read the caller's
 * properties while the task is new and the loaded row afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraReports.UI;
using PriteMex.Data;
using PriteMex.Reports;
using MelvinixCore;
using MelvinixDataLib;
using MelvinixFAC;

namespace PriteMex
{
    // The task form.
    //
    // One form does new, open and reply.
    //
    // What you can do here is decided in PriteMex.Data.TaskRules, so the rules the Task
    // Manager uses are the rules this form uses.
    //
    // The point of all the rules: the sender is allowed to see everything. The people it was sent
    // to aren't, and never will be.
    public class frmTaskN : RibbonForm, MelvinixCore.ITaskForm
    {
        /// <summary>
        /// Prefixes on token values that tell a person from a group: ChosenRecipients turns "U:x"
        /// into the one name x and expands "G:y" into the members of group y. Templates store these
        /// prefixed values too, so changing either prefix breaks recipients saved in existing
        /// templates.
        /// </summary>
        private const string UserToken = "U:";
        private const string GroupToken = "G:";

        /// <summary>
        /// Load treats 1 or less, including the default 0, as a new task and anything higher as
        /// "open iIdKey"; LoadTask sets it to 2 once a task is shown.
        /// </summary>
        public int iAction { get; set; }
        /// <summary>
        /// The task to open; after a successful Send it holds the new task's id, so a caller that
        /// sees DialogResult.OK can read it back.
        /// </summary>
        public int iIdKey { get; set; }
        /// <summary>
        /// The four link values are used only while the task is new: they fill the document fields,
        /// drive DocType, DocNumber and CustSup, and are copied into the NewTask on Send. After
        /// loading, the row's own values are used instead.
        /// </summary>
        public string iTransactionType { get; set; }
        public string iTransactionNumber { get; set; }
        public string iCustSupNumber { get; set; }
        public string iName { get; set; }
        /// <summary>
        /// Pre-fills the To line of a new task; it is ignored when it normalises to an empty name
        /// or to the current user, and also when no token with that value exists.
        /// </summary>
        public string AdditionalRecipient { get; set; }
        public bool IsfromMainTask { get; set; }

        /// <summary>
        /// Every read and write of tasks, threads, groups and users goes through this one instance.
        /// </summary>
        private readonly TaskStore _store = new TaskStore();

        // The signed-in user (TaskUi.CurrentUser).
        private string _user;
        /// <summary>
        /// Null while a new task is being written; IsNewTask, IsSender and all the Can* checks
        /// depend on it.
        /// </summary>
        private TaskRecord _row;
        /// <summary>
        /// Passed to TaskRules for the sender's summary and CanManage, and the source of the
        /// sender's private threads; it stays empty until a task is loaded.
        /// </summary>
        private List<TaskRecord> _conversation = new List<TaskRecord>();

        // One thread for each person the sender has written privately to.
        private List<TaskRecord> _privateRows = new List<TaskRecord>();

        // What the details looked like when they were loaded, so that Save changes only saves what
        // was actually changed, and asks before throwing anything away.
        private string _loadedSubject = "";
        private string _loadedNotes = "";
        private string _loadedTask = "";
        /// <summary>
        /// Null when the date editor is empty; only the date part is kept, so a change in time of
        /// day doesn't count as an edit.
        /// </summary>
        private DateTime? _loadedTarget;
        /// <summary>
        /// Set before every close the form makes itself, so FormClosing skips its unsaved-changes
        /// question.
        /// </summary>
        private bool _closingConfirmed;

        /// <summary>
        /// Blanks the string properties so the trims, concatenations and Length checks later on
        /// work even when the caller sets none of them.
        /// </summary>
        public frmTaskN()
        {
            InitializeComponent();
            iTransactionType = iTransactionNumber = iCustSupNumber = iName = AdditionalRecipient = "";

            ApplyIcons();
        }

        // No task saved yet.
        private bool IsNewTask { get { return _row == null; } }

        /// <summary>
        /// Gives each ribbon button its image through TaskUi.SetIcon; it only sets images and never
        /// changes visibility.
        /// </summary>
        private void ApplyIcons()
        {
            TaskUi.SetIcon(bbiSend, "icon%20builder/actions_send");
            TaskUi.SetIcon(bbiFromTemplate, "dashboards/duplicate");
            TaskUi.SetIcon(bbiSaveTemplate, "outlook%20inspired/save");
            TaskUi.SetIcon(bbiSave, "outlook%20inspired/save");
            TaskUi.SetIcon(bbiReplyAll, "outlook%20inspired/followupall");
            TaskUi.SetIcon(bbiReplyPrivate, "outlook%20inspired/private");
            TaskUi.SetIcon(bbiCloseMine, "icon%20builder/security_lock");
            TaskUi.SetIcon(bbiComplete, "outlook%20inspired/markcomplete");
            TaskUi.SetIcon(bbiOpenDocument, "outlook%20inspired/open");
            TaskUi.SetIcon(bbiSms, "outlook%20inspired/glyph_message");
            TaskUi.SetIcon(bbiMail, "outlook%20inspired/glyph_mail");
            TaskUi.SetIcon(bbiBackorder, "outlook%20inspired/neworder");
            TaskUi.SetIcon(bbiPrint, "outlook%20inspired/print");
            TaskUi.SetIcon(bbiCloseForm, "outlook%20inspired/close");
        }

        /// <summary>
        /// LoadLists must run before either setup path, because the To line only keeps values that
        /// exist among tokTo's tokens, both for a template and for AdditionalRecipient. On a
        /// missing task or any failure, Close is queued with BeginInvoke so it runs after Load has
        /// returned.
        /// </summary>
        private void frmTaskN_Load(object sender, EventArgs e)
        {
            // Resizable.
            FormBorderStyle = FormBorderStyle.Sizable;

            // Read once; every rule check and name comparison on this form uses this value.
            _user = TaskUi.CurrentUser;

            try
            {
                LoadLists();

                if (iAction <= 1)
                {
                    StartNewTask();
                }
                else if (!LoadTask(iIdKey, true))
                {
                    TaskUi.Warn(this, "That task no longer exists.");
                    // The close is the form's own decision, so the unsaved-changes question is
                    // skipped.
                    _closingConfirmed = true;
                    BeginInvoke(new Action(Close));
                }
            }
            catch (Exception ex)
            {
                TaskUi.Error(this, "open the task", ex);
                _closingConfirmed = true;
                BeginInvoke(new Action(Close));
            }
        }

        // The people and the task types.
        private void LoadLists()
        {
            // The task types; LoadTask and ApplyTemplate add any code missing from this list so
            // the combo, which can't be typed into, can still show it.
            cboTask.Properties.Items.Clear();
            cboTask.Properties.Items.AddRange(_store.GetTaskCodes().ToArray());
            
            tokTo.Properties.Tokens.Clear();
            // Everyone but the current user. A person's display text and token value both use the
            // normalised name, prefixed with UserToken in the value.
            foreach (string person in _store.GetUsers())
            {
                if (!TaskNames.Same(person, _user))
                    tokTo.Properties.Tokens.Add(new TokenEditToken(TaskNames.Normalize(person), UserToken + TaskNames.Normalize(person)));
            }

            // Groups are shown with " (group)" after the name, and their value carries the group
            // name as the store returned it, without normalising.
            foreach (string group in _store.GetGroups())
                tokTo.Properties.Tokens.Add(new TokenEditToken($"{group} (group)", GroupToken + group));
        }

        // A task that doesn't exist: one of these is being written.
        private void StartNewTask()
        {
            // Clearing _row makes IsNewTask true for everything that follows, including
            // SetCommands.
            _row = null;
            Text = "New task";
            lblStatus.Text = $"New task from <b>{_user}</b>";

            // A new task has no recipients list and no conversation yet, so both are taken out of
            // the layout and the To line keeps its plain label.
            lciTo.Text = "To";
            lciRecipients.Visibility = LayoutVisibility.Never;
            layoutControl.HideItem(lcgTalk);

            // The form is narrowed because the conversation half is hidden; the minimum width
            // drops from the 800 set in InitializeComponent to 520 and the minimum height is kept.
            MinimumSize = new System.Drawing.Size(520, MinimumSize.Height);
            Width = 600;

            // The reply-needed toggle can only be set while writing; LoadTask hides it again.
            lciResponse.Visibility = LayoutVisibility.Always;

            if (cboTask.Properties.Items.Count > 0)
                cboTask.SelectedIndex = 0;

            dteTarget.DateTime = DateTime.Today;
            txtSubject.Text = "";
            memNotes.Text = "";
            tglResponse.IsOn = true;

            // Pointed at a customer/supplier or a document. Defaults the document fields and
            // pre-fills the recipient too.
            txtDocument.Text = $"{(iTransactionType ?? "").Trim()} {(iTransactionNumber ?? "").Trim()}".Trim();
            txtName.Text = (iName ?? "").Trim();
            ShowDocumentFields(txtDocument.Text.Length > 0 || txtName.Text.Length > 0);

            string who = TaskNames.Normalize(AdditionalRecipient);
            if (who.Length > 0 && who != _user && tokTo.Properties.Tokens.Any(k => Equals(k.Value, UserToken + who)))
                tokTo.EditValue = new List<object> { UserToken + who };

            // Files added now stay pending in the box until Send saves them against the new task.
            attachmentsBox.ShowNew(_user);
            // The template is applied after the defaults so it overrides them, and before the
            // snapshot and SetCommands so they see its values.
            if (StartTemplate != null) ApplyTemplate(StartTemplate);
            RememberLoadedValues();
            SetCommands();
            txtSubject.Select();
        }

        // A template chosen before the form was shown.
        public TaskTemplate StartTemplate { get; set; }

        // Fills the form from a template: recipients (those still on the list - anyone since
        // retired is just dropped), task, subject, notes and the response tick. Can be pressed
        // again to drop a different template into the same task.
        private void ApplyTemplate(TaskTemplate t)
        {
            // The template's recipients replace the whole To line, and only values that match an
            // existing token are kept. For example, a stored "U:x;G:y" where y is no longer a
            // group leaves just x.
            var tokens = new List<object>(TaskRecurrence.SplitTokens(t.Recipients)
                .Where(v => tokTo.Properties.Tokens.Any(k => Equals(k.Value, v))));
            tokTo.EditValue = tokens;
            if (!string.IsNullOrWhiteSpace(t.TaskCode))
            {
                // A task code that is no longer on the list is added so the combo can show it.
                if (!cboTask.Properties.Items.Contains(t.TaskCode)) cboTask.Properties.Items.Add(t.TaskCode);
                cboTask.EditValue = t.TaskCode;
            }
            // With no subject of its own, the template's name becomes the subject.
            txtSubject.Text = string.IsNullOrWhiteSpace(t.Subject) ? t.Name : t.Subject;
            memNotes.Text = t.Notes ?? "";
            tglResponse.IsOn = t.ResponseRequired;
            // A due offset of 3 gives today plus three days; a negative offset is clamped to 0,
            // giving today.
            dteTarget.DateTime = DateTime.Today.AddDays(Math.Max(0, t.DueInDays));
        }

        private void bbiFromTemplate_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The template is only applied when the picker returns OK with a template chosen;
                // cancelling leaves the form untouched.
                using (var f = new frmTaskTemplates { PickMode = true })
                    if (f.ShowDialog(this) == DialogResult.OK && f.Chosen != null)
                        ApplyTemplate(f.Chosen);
            }
            catch (Exception ex) { TaskUi.Error(this, "open the templates", ex); }
        }

        private void bbiSaveTemplate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Builds a draft template from the form as it stands. The name is the subject,
            // recipients keep their U: and G: prefixes so ApplyTemplate can match them later, and
            // the due offset is the gap from today: a target five days ahead gives 5, while a past
            // or empty date gives 0.
            var t = new TaskTemplate
            {
                Owner = _user, Name = (txtSubject.Text ?? "").Trim(),
                Recipients = TaskRecurrence.JoinTokens(TokenValues()),
                TaskCode = cboTask.Text, Subject = (txtSubject.Text ?? "").Trim(),
                Notes = memNotes.Text ?? "", ResponseRequired = tglResponse.IsOn,
                DueInDays = dteTarget.EditValue == null ? 0
                    : Math.Max(0, (dteTarget.DateTime.Date - DateTime.Today).Days),
                Active = true
            };
            try
            {
                // The draft is handed to the templates form; this form doesn't store it itself.
                using (var f = new frmTaskTemplates { Draft = t })
                    f.ShowDialog(this);
            }
            catch (Exception ex) { TaskUi.Error(this, "open the templates", ex); }
        }

        // An existing task. Returns false if it's gone.
        //
        // markRead says whether to record that the task was read. Only when the form is being
        // opened - pressing Save changes or Reply must not.
        private bool LoadTask(int idKey, bool markRead)
        {
            // Returns false before touching any field, so a failed reload leaves the form showing
            // what it had.
            TaskRecord row = _store.GetTask(idKey);
            if (row == null) return false;

            // Only the recipient's own unread row is marked read, and the row is fetched again so
            // _row reflects the change. Reload passes markRead false so saving or replying never
            // does this.
            if (markRead && TaskNames.Same(row.RecName, _user) && row.New)
            {
                _store.MarkRead(row, _user);
                row = _store.GetTask(idKey);
            }

            _row = row;
            // Keeps iIdKey in step with the row shown and switches the form into "open" mode.
            iIdKey = row.IdKey;
            iAction = 2;

            // _row must be set before this, and this before StatusText, CanManage and
            // LoadPrivateThreads, which all read the conversation.
            _conversation = _store.GetConversation(row);

            Text = "Task - " + (string.IsNullOrWhiteSpace(row.Subject) ? "(no subject)" : row.Subject);
            lblStatus.Text = StatusText(row);

            bool manage = CanManage;

            // You can add people to a task you sent, so the To field shows there. You can't on one
            // you received.
            lciTo.Text = "Add people";
            lciTo.Visibility = manage ? LayoutVisibility.Always : LayoutVisibility.Never;
            // The To line starts empty here; anything put in it afterwards is what Save changes
            // adds to the task.
            tokTo.EditValue = null;

            // Everyone already on it, except the sender, who is shown on its own line. Listing
            // yourself reads as if you sent it to yourself, and is wrong the moment a task has
            // been handed off between two other people.
            lciRecipients.Visibility = LayoutVisibility.Always;
            // For example, with recipients "A, B" and sender A the box shows "B"; if the sender is
            // the only name left, it falls back to the row's RecName.
            memRecipients.Text = string.Join(", ",
                TaskRules.ParseRecipients(row.Recipients)
                    .Where(n => !TaskNames.Same(n, row.SenderName))
                    .DefaultIfEmpty(TaskNames.Normalize(row.RecName)));

            // Whether a reply is needed is fixed once the task is sent.
            lciResponse.Visibility = LayoutVisibility.Never;

            // Opening a task lets you read it and reply.
            lcgTalk.Visibility = LayoutVisibility.Always;

            // A priority that is no longer a task code is added so the combo can still show it.
            if (!string.IsNullOrWhiteSpace(row.Priority) && !cboTask.Properties.Items.Contains(row.Priority))
                cboTask.Properties.Items.Add(row.Priority);
            cboTask.EditValue = row.Priority;
            dteTarget.EditValue = row.TargetDate;
            txtSubject.Text = row.Subject;
            memNotes.Text = row.Notes ?? "";
            tglResponse.IsOn = row.ResponseRequired;

            txtDocument.Text = row.DocumentText;
            txtName.Text = row.Name ?? "";
            ShowDocumentFields(txtDocument.Text.Length > 0 || txtName.Text.Length > 0);

            // Only a sender who can manage the task may change its details.
            cboTask.Properties.ReadOnly = !manage;
            dteTarget.Properties.ReadOnly = !manage;
            txtSubject.Properties.ReadOnly = !manage;
            memNotes.Properties.ReadOnly = !manage;

            // The thread everyone on the task sees.
            memThread.Text = _store.GetThread(row);

            // Each person's own thread.
            LoadPrivateThreads();

            try
            {
                // The control gets two permission flags: the first is also granted to anyone who
                // may reply to all, the second only to a managing sender.
                attachmentsBox.ShowTask(row, _user,
                    manage || CanReplyAll, manage);
            }
            catch (Exception ex)
            {
                // Never fail to open the task over the attachments.
                System.Diagnostics.Trace.WriteLine("PriteMex attachments unavailable: " + ex.Message);
            }

            // The reply box is cleared and the snapshot taken only after every field is filled, so
            // DetailsChanged compares against this load.
            memReply.Text = "";
            RememberLoadedValues();
            SetCommands();
            return true;
        }

        // One thread for each person the sender has written privately to. Handed one person's
        // private note by someone else, there's just their thread - and the chooser is pointless.
        private void LoadPrivateThreads()
        {
            // Unhooked so that setting SelectedIndex below doesn't fire the handler mid-rebuild;
            // ShowPrivateThread is called directly instead, and the finally block rehooks it even
            // if something throws.
            cboPrivateWith.SelectedIndexChanged -= cboPrivateWith_SelectedIndexChanged;
            try
            {
                cboPrivateWith.Properties.Items.Clear();
                _privateRows.Clear();

                // The sender gets one thread per conversation row that isn't a task to themselves;
                // anyone else gets only their own row, unless it is a self-task.
                if (TaskNames.Same(_row.SenderName, _user))
                {
                    _privateRows.AddRange(_conversation.Where(r => !r.IsSelfTask));
                }
                else if (!_row.IsSelfTask)
                {
                    _privateRows.Add(_row);
                }

                // Items are added in the same order as _privateRows, so a combo index is also a
                // list index; SelectedPrivateRow depends on this.
                foreach (TaskRecord r in _privateRows)
                    cboPrivateWith.Properties.Items.Add(TaskRules.OtherParty(r, _user));

                lcgPrivate.Visibility = _privateRows.Count > 0 ? LayoutVisibility.Always : LayoutVisibility.Never;
                // With fewer than two threads there is nothing to choose between, so the chooser
                // is read-only.
                cboPrivateWith.Properties.ReadOnly = _privateRows.Count < 2;

                // Selects the thread for the row being shown; when that row isn't in the list,
                // FindIndex gives -1 and Math.Max turns it into 0, the first thread.
                int keep = Math.Max(0, _privateRows.FindIndex(r => r.IdKey == _row.IdKey));
                cboPrivateWith.SelectedIndex = _privateRows.Count > 0 ? keep : -1;
                ShowPrivateThread();
            }
            finally
            {
                cboPrivateWith.SelectedIndexChanged += cboPrivateWith_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or the index is outside the list.
        /// </summary>
        private TaskRecord SelectedPrivateRow()
        {
            int i = cboPrivateWith.SelectedIndex;
            return i >= 0 && i < _privateRows.Count ? _privateRows[i] : null;
        }

        private void ShowPrivateThread()
        {
            var r = SelectedPrivateRow();
            memPrivate.Text = r == null ? "" : (r.PersonalNotes ?? "");
        }

        // The heading, and what the user - and the sender - may do.
        private string StatusText(TaskRecord t)
        {
            // The "g" format gives the short date and short time of creation.
            string header = $"From <b>{TaskNames.Normalize(t.SenderName)}</b> on {t.Created:g}";

            // A sender sees one summary across the whole conversation; anyone else sees the state
            // of their own copy.
            if (IsSender)
                return $"{header} · <b>{TaskRules.SenderSummary(_conversation, _user)}</b>";

            switch (TaskRules.StateFor(t, _user))
            {
                case TaskState.Completed: return $"{header} · <b>completed</b>";
                case TaskState.Closed:    return $"{header} · <b>closed</b>";
                case TaskState.Info:      return $"{header} · info only, no reply needed";
                case TaskState.MyTurn:    return $"{header} · <b>your turn</b>";
                case TaskState.Waiting:   return $"{header} · waiting on {TaskRules.OtherParty(t, _user)}";
                default:                  return header;
            }
        }

        /// <summary>
        /// The document and name fields are always shown or hidden together.
        /// </summary>
        private void ShowDocumentFields(bool show)
        {
            LayoutVisibility v = show ? LayoutVisibility.Always : LayoutVisibility.Never;
            lciDocument.Visibility = v;

            lciName.Visibility = v;
        }

        // What the details looked like when the task was loaded, to tell whether Save changes has
        // anything to do.
        private void RememberLoadedValues()
        {
            _loadedSubject = txtSubject.Text ?? "";
            _loadedNotes = memNotes.Text ?? "";
            _loadedTask = cboTask.Text ?? "";
            _loadedTarget = dteTarget.EditValue == null ? (DateTime?)null : dteTarget.DateTime.Date;
        }

        /// <summary>
        /// Recomputes every button and panel from the current state; both setup paths end here, so
        /// Reload refreshes it too.
        /// </summary>
        private void SetCommands()
        {
            bool isNew = IsNewTask;
            bool manage = CanManage;

            // Send and the two template buttons exist only while writing a new task.
            bbiSend.Visibility = isNew ? BarItemVisibility.Always : BarItemVisibility.Never;
            bbiFromTemplate.Visibility = isNew ? BarItemVisibility.Always : BarItemVisibility.Never;
            bbiSaveTemplate.Visibility = isNew ? BarItemVisibility.Always : BarItemVisibility.Never;
            // Save changes and Complete need a sender who can manage the conversation.
            bbiSave.Visibility = manage ? BarItemVisibility.Always : BarItemVisibility.Never;
            bbiReplyAll.Visibility = CanReplyAll ? BarItemVisibility.Always : BarItemVisibility.Never;
            bbiReplyPrivate.Visibility = CanReplyPrivate ? BarItemVisibility.Always : BarItemVisibility.Never;
            bbiCloseMine.Visibility = !isNew && TaskRules.CanCloseMyCopy(_row, _user)
                ? BarItemVisibility.Always : BarItemVisibility.Never;
            bbiComplete.Visibility = manage ? BarItemVisibility.Always : BarItemVisibility.Never;
            bbiPrint.Visibility = isNew ? BarItemVisibility.Never : BarItemVisibility.Always;

            // Reads the visibilities set just above, so these lines must stay after them. The
            // reply box shows when any reply or close button does, or for a manager.
            bool showReply = bbiReplyAll.Visibility == BarItemVisibility.Always
                          || bbiReplyPrivate.Visibility == BarItemVisibility.Always
                          || bbiCloseMine.Visibility == BarItemVisibility.Always
                          || manage;
            lciReply.Visibility = !isNew && showReply ? LayoutVisibility.Always : LayoutVisibility.Never;

            // Open document needs a type, a number, and a type in the CanOpenDocument list.
            string type = DocType();
            bool open = type.Length > 0 && DocNumber().Length > 0 && CanOpenDocument(type);
            // The number plus a new or still-open task; this only gates the backorder button.
            bool openWithNumber = DocNumber().Length > 0
                && (isNew || TaskRules.IsOpen(_row));
            bbiOpenDocument.Visibility = open ? BarItemVisibility.Always : BarItemVisibility.Never;

            // Each is null when the task names no such party, so SMS and e-mail show when either
            // exists.
            bool haveCust = CustomerNumber() != null, haveSup = SupplierNumber() != null;
            bbiSms.Visibility = haveCust || haveSup ? BarItemVisibility.Always : BarItemVisibility.Never;
            bbiMail.Visibility = haveCust || haveSup ? BarItemVisibility.Always : BarItemVisibility.Never;
            bbiBackorder.Visibility = type == "CUSTOMER" && DocNumber().Length > 0 && openWithNumber ? BarItemVisibility.Always : BarItemVisibility.Never;
            // The whole Document group is hidden when none of its buttons would show.
            rpgDocument.Visible = bbiOpenDocument.Visibility == BarItemVisibility.Always
                               || haveCust || haveSup || bbiBackorder.Visibility == BarItemVisibility.Always;
            rpgRespond.Visible = isNew || manage || showReply;            
        }

        /// <summary>
        /// Always false for a new task, so the Can* properties below are false too.
        /// </summary>
        private bool IsSender { get { return !IsNewTask && TaskNames.Same(_row.SenderName, _user); } }

        private bool CanManage   { get { return IsSender && TaskRules.CanManageConversation(_conversation, _user); } }
        private bool CanReplyAll
        {
            get
            {
                // A sender may reply to all only while able to manage; a recipient depends on
                // TaskRules for their own copy.
                return !IsNewTask && (IsSender ? CanManage : TaskRules.CanReplyToAll(_row, _user));
            }
        }
        private bool CanReplyPrivate
        {
            get
            {
                // There must also be at least one private thread to reply into.
                return !IsNewTask && _privateRows.Count > 0
                    && (IsSender ? CanManage : TaskRules.CanReplyPrivately(_row, _user));
            }
        }

        // The linked document, or nothing. The type is the first thing it's judged by - it's what
        // says where to take the person.
        private string DocType()   { string v = IsNewTask ? iTransactionType   : _row.Type;           return (v ?? "").Trim().ToUpperInvariant(); }
        private string DocNumber() { string v = IsNewTask ? iTransactionNumber : _row.TransNumber;     return (v ?? "").Trim(); }
        private string CustSup()   { string v = IsNewTask ? iCustSupNumber     : _row.CustSupNum;      return v ?? ""; }

        /// <summary>
        /// TaskRules.PartyNumber is asked first with "CUST"; failing that, a CUSTOMER-type link
        /// uses its own number, so type CUSTOMER with number "100" gives "100". Otherwise the
        /// result is null.
        /// </summary>
        private string CustomerNumber()
        {
            return TaskRules.PartyNumber(CustSup(), "CUST")
                ?? (DocType() == "CUSTOMER" && DocNumber().Length > 0 ? DocNumber() : null);
        }

        /// <summary>
        /// Same as CustomerNumber, with "SUP" and the SUPPLIER type.
        /// </summary>
        private string SupplierNumber()
        {
            return TaskRules.PartyNumber(CustSup(), "SUP")
                ?? (DocType() == "SUPPLIER" && DocNumber().Length > 0 ? DocNumber() : null);
        }

        /// <summary>
        /// Types on this list show Open document; the click handler's switch has a case for each,
        /// and the two lists must stay matched or the button would do nothing.
        /// </summary>
        private static bool CanOpenDocument(string type)
        {
            switch (type)
            {
                case "CUSTOMER": case "SUPPLIER": case "GRV": case "IBT":
                case "CREDIT NOTE": case "FA REGISTER": case "PURCHASE ORDER":
                case "QUOTATION": case "INVENTORY":  case "BACKORDER": case "INVOICE": case "JOBCARD": case "LEGALY ARMED": case "GARRAFEN ARMED":
                    return true;
                default:
                    return false;
            }
        }

        private void bbiOpenDocument_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Read before the try so the error message can name the document.
            string number = DocNumber();
            try
            {
                switch (DocType())
                {
                    case "CUSTOMER":
                        // Profiles, GRVs, credit notes, purchase orders, quotations and backorders
                        // open modelessly; the cases that call ShowDialog block this form until
                        // closed.
                        new frmViewProfile() { IsCustomer = true, CustNumber = number }.Show();
                        break;
                    case "SUPPLIER":
                        new frmViewProfile() { IsSupplier = true, SupplierNumber = number }.Show();
                        break;
                    case "GRV":
                        new frmGRVN() { IsNewGRV = false, GRVNum = number, GType = MelvinixCore.Classes.eNums.GRVType.Received }.Show();
                        break;
                    case "CREDIT NOTE":
                        new frmCreditNoteN() { IsFromInvoice = false, IsNew = false, CreditNoteNumber = number }.Show();
                        break;
                    case "PURCHASE ORDER":
                        new frmPurchaseOrders()
                        {
                            PONumber = number,
                            BONumber = "",
                            SupplierNumber = "",
                            IsFromSupplier = false,
                            IsFromExternal = true,
                            IsNewPO = false,
                            IsSaved = false
                        }.Show();
                        break;
                    case "QUOTATION":
                        new frmQuoteN() { IsNewQuote = false, IsFromCustomer = true, QuoteNumber = number, QT = frmQuoteN.QuoteType.Customer, Text = Parameters.GetQuotationString() }.Show();
                        break;
                    case "INVOICE":
                        clsFormView.ViewInvoice(number);
                        break;
                    case "INVENTORY":
                        clsFormView.ViewInventory(number);
                        break;
                    case "JOBCARD":
                        AppNavigation.ShowJobCard(number);
                        break;
                    case "LEGALY ARMED":
                    case "GARRAFEN ARMED":
                        {
                            var frm = AppNavigation.CreateLegallyArmed();
                            frm.IsNew = false;
                            frm.bSaved = true;
                            frm._CaseNumber = number;
                            frm.ShowDialog();
                        }
                        break;
                    case "FA REGISTER":
                        {
                            int regId;
                            // The firearm register id must parse as an int; otherwise the user is
                            // warned and nothing opens.
                            if (!int.TryParse(number, out regId))
                            {
                                TaskUi.Warn(this, $"The firearm register number \"{number}\" isn't valid.");
                                break;
                            }

                            new frmFirearmRegisterN() { ViewRegisterOnly = true, FARegID = regId,IsFromInvoice=true,InvoiceNumber="" }.ShowDialog();
                            
                        }
                        break;
                    case "BACKORDER":
                        {
                            var frm = AppNavigation.CreateBackorder();
                            frm.BONumber = number;
                            frm.IsNewBO = false;
                            frm.Show();
                        }
                        break;
                    case "IBT":
                        {
                            var frm = AppNavigation.CreateIBT();
                            frm.IsNew = false;
                            frm.IWTNumber = number;
                            frm.ShowDialog();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // For type GRV and number 12, the message says "open grv 12".
                TaskUi.Error(this, $"open {DocType().ToLowerInvariant()} {number}", ex);
            }
        }

        /// <summary>
        /// The customer is preferred; only without one is the supplier used. The supplier's number
        /// still goes into CustNumber, with IsSupplier set.
        /// </summary>
        private void bbiSms_ItemClick(object sender, ItemClickEventArgs e)
        {
            string cust = CustomerNumber();
            string supp = SupplierNumber();
            try
            {
                // Cleared first so that a message left over from an earlier send isn't logged
                // against this task.
                melvinix.PubClass.iTaskMessage = "";

                var frm = new frmSendSMSC { IsFromTask = true };
                if (cust != null)
                {
                    frm.IsCustomer = true;
                    frm.CustNumber = cust;
                }
                else
                {
                    frm.IsSupplier = true;
                    frm.CustNumber = supp;
                }
                frm.ShowDialog(this);
                frm.Dispose();

                // frmSendSMSC has no way to report a send back, so this one relies on the shared
                // message holder it sets itself. Kept, and noted on the task, so an SMS sent from
                // here leaves a trace in the conversation rather than just an audit row.
                string sent = melvinix.PubClass.iTaskMessage;
                // Only a saved task gets the note; from a new task the SMS leaves no trace in the
                // conversation.
                if (!IsNewTask && !string.IsNullOrWhiteSpace(sent))
                {
                    _store.LogToThread(_row, _user, $"SMS SENT: {sent.Trim()}");
                    memThread.Text = _store.GetThread(_row);
                }
            }
            catch (Exception ex) { TaskUi.Error(this, "send the SMS", ex); }
        }

        /// <summary>
        /// A customer gets frmSendMailOnly with subject "C/" plus the number, for example "C/100";
        /// otherwise frmSendMailC opens with "S" plus the supplier number. Both open modelessly.
        /// </summary>
        private void bbiMail_ItemClick(object sender, ItemClickEventArgs e)
        {
            string cust = CustomerNumber();
            try
            {
                if (cust != null)
                {
                    new frmSendMailOnly
                    {
                        MTypeNumber = cust, IsNew = true, iCommID = 0,
                        MType = MelvinixCore.Classes.eNums.MailType.Customer,
                        iSubject = "C/" + cust
                    }.Show();
                }
                else
                {
                    string sup = SupplierNumber();
                    new frmSendMailC
                    {
                        MTypeNumber = sup, IsNew = true,
                        MType = MelvinixCore.Classes.eNums.MailType.Supplier,
                        iSubject = "S" + sup
                    }.Show();
                }
            }
            catch (Exception ex) { TaskUi.Error(this, "open the e-mail", ex); }
        }

        /// <summary>
        /// The button only shows for CUSTOMER-type links, so the document number is the customer
        /// number; the task notes are copied into the backorder.
        /// </summary>
        private void bbiBackorder_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var frm = AppNavigation.CreateBackorder();
                frm.CustomerNumber = DocNumber();
                frm.IsFromCust = true;
                frm.Notes = memNotes.Text;
                frm.IsNewBO = true;
                frm.ShowDialog();
            }
            catch (Exception ex) { TaskUi.Error(this, "start the backorder", ex); }
        }

        // The normalised names the people list settled on. A group is expanded to its members.
        private List<string> ChosenRecipients(out string groupName)
        {
            groupName = null;
            var names = new List<string>();

            foreach (string v in TokenValues())
            {
                if (v.StartsWith(GroupToken, StringComparison.Ordinal))
                {
                    string g = v.Substring(GroupToken.Length);
                    if (groupName == null) groupName = g;           // the first group picked is kept
                    names.AddRange(_store.GetGroupMembers(g));
                }
                else if (v.StartsWith(UserToken, StringComparison.Ordinal))
                {
                    names.Add(v.Substring(UserToken.Length));
                }
            }

            // Normalising before Distinct means one person picked both directly and through a
            // group is only listed once.
            return names.Select(TaskNames.Normalize)
                        .Where(n => n.Length > 0 && n != _user)
                        .Distinct()
                        .ToList();
        }

        /// <summary>
        /// Handles the three forms EditValue can take: null gives nothing, text such as "U:a; G:b"
        /// is split on commas and semicolons into trimmed parts, and a list yields each non-null
        /// item as trimmed text. It runs lazily, so each enumeration reads the editor afresh.
        /// </summary>
        private IEnumerable<string> TokenValues()
        {
            if (tokTo.EditValue == null) yield break;

            if (tokTo.EditValue is string text)
            {
                foreach (string part in text.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    yield return part.Trim();
                yield break;
            }

            if (tokTo.EditValue is IEnumerable list)
            {
                foreach (object o in list)
                    if (o != null) yield return Convert.ToString(o).Trim();
            }
        }

        // Checks the task type and target date.
        private bool ValidateDetails()
        {
            if (string.IsNullOrWhiteSpace(cboTask.Text))
            {
                TaskUi.Warn(this, "Pick a task type.");
                cboTask.Focus();
                return false;
            }
            if (dteTarget.EditValue == null)
            {
                TaskUi.Warn(this, "Pick a target date.");
                dteTarget.Focus();
                return false;
            }
            return true;
        }

        private void bbiSend_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Steps in order: validate, resolve recipients, create the task, log to the customer's
            // notes, attach files, then close with OK. Only a failure in validation, the group
            // lookup or creation leaves the form open.
            if (!ValidateDetails()) return;

            string groupName;
            List<string> recipients;
            try { recipients = ChosenRecipients(out groupName); }
            catch (Exception ex) { TaskUi.Error(this, "look up the group members", ex); return; }

            // An empty To line becomes a task to yourself, but only after the user agrees.
            if (recipients.Count == 0 && !TaskUi.Confirm(this, "Nobody else is on the To line. Make this a task for yourself?"))
                return;

            // The link fields come from the caller's properties, not the read-only text boxes.
            var task = new NewTask
            {
                Sender      = _user,
                Recipients  = recipients,
                Priority    = cboTask.Text,
                TargetDate  = dteTarget.DateTime.Date,
                Subject     = txtSubject.Text,
                Notes       = memNotes.Text,
                Type        = iTransactionType,
                TransNumber = iTransactionNumber,
                Name        = iName,
                CustSupNum  = iCustSupNumber,
                ResponseRequired = tglResponse.IsOn,
                GroupName   = groupName
            };

            int newId;
            // If creation throws, nothing after it runs and the form stays open with everything as
            // entered.
            try { newId = _store.CreateTask(task); }
            catch (Exception ex) { TaskUi.Error(this, "send the task", ex); return; }

            try
            {
                // A failure here is reported but doesn't undo the send. The record passed carries
                // only the type and transaction number.
                CustomerNotesLog.Add(
                    new PriteMex.Data.TaskRecord()
                    {
                        Type = task.Type,
                        TransNumber = task.TransNumber
                    },
                    _user,
                    task.Notes);
            }
            catch (Exception ex) { TaskUi.Error(this, "add the task to the customer's notes (the task was sent)", ex); }

            // Files are created after the task itself, so they can be filed against it - the
            // recipients ticked in the dialog read the row, so it has to exist first.
            if (attachmentsBox.Count > 0)
            {
                try
                {
                    // The saved row is read back so the pending files are filed against it; any
                    // file names returned are the ones that couldn't be attached.
                    var fresh = _store.GetTask(newId);
                    List<string> dropped = attachmentsBox.SavePending(fresh, _user);
                    if (dropped.Count > 0)
                        TaskUi.Warn(this, "The task was sent, but these files couldn't be attached:\r\n\r\n"
                            + string.Join("\r\n", dropped));
                }
                catch (Exception ex)
                {
                    TaskUi.Error(this, "attach the files (the task was sent)", ex);
                }
            }

            // Hands the new id to the caller and closes without the unsaved question.
            iIdKey = newId;
            _closingConfirmed = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// An attachment change is logged in the thread, so the shared conversation is re-read; for
        /// a new task there is nothing to refresh.
        /// </summary>
        private void attachmentsBox_Changed(object sender, EventArgs e)
        {
            if (_row == null) return;
            try { memThread.Text = _store.GetThread(_row); }
            catch (Exception ex) { TaskUi.Error(this, "reload the conversation", ex); }
        }

        /// <summary>
        /// Always false for a new task. Only subject, notes, task type and target date count;
        /// recipients and the reply box are checked separately where needed.
        /// </summary>
        private bool DetailsChanged()
        {
            if (IsNewTask) return false;

            DateTime? target = dteTarget.EditValue == null ? (DateTime?)null : dteTarget.DateTime.Date;

            return (txtSubject.Text ?? "") != _loadedSubject
                || (memNotes.Text ?? "") != _loadedNotes
                || (cboTask.Text ?? "") != _loadedTask
                || target != _loadedTarget;
        }

        private void bbiSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A second guard beside the hidden button: nothing is saved unless the user manages
            // the task and the details are valid.
            if (IsNewTask || !CanManage || !ValidateDetails()) return;

            List<string> recipients;
            // Here the To line holds people to add to the task; the group name isn't needed.
            try { recipients = ChosenRecipients(out _); }
            catch (Exception ex) { TaskUi.Error(this, "look up the group members", ex); return; }

            bool changed = DetailsChanged();
            // With no detail change and nobody to add, there is nothing to write.
            if (!changed && recipients.Count == 0)
            {
                TaskUi.Info(this, "Nothing has changed.");
                return;
            }

            // Taken before Reload replaces the snapshot, so AddedText can compare the old notes
            // with the new.
            string oldNotes = _loadedNotes;
            List<string> added = new List<string>();
            try
            {
                // Details are only written when they changed. If either write throws, the notes
                // log and the reload are skipped and the form keeps the user's edits.
                if (changed)
                    _store.UpdateDetails(_row, _user, txtSubject.Text, memNotes.Text,
                        dteTarget.DateTime.Date, cboTask.Text);

                if (recipients.Count > 0)
                    added = _store.AddRecipients(_row, _user, recipients);
            }
            catch (Exception ex) { TaskUi.Error(this, "save the task", ex); return; }

            try
            {
                CustomerNotesLog.Add(_row, _user, TaskRules.AddedText(oldNotes, memNotes.Text));
            }
            catch (Exception ex) { TaskUi.Error(this, "add the change to the customer's notes (the task was saved)", ex); }

            // Reloading clears the To line and takes a fresh snapshot, so the same changes aren't
            // saved twice.
            Reload();

            // If 3 people were picked and 2 were added, one was already on the task.
            if (recipients.Count > 0 && added.Count < recipients.Count)
                TaskUi.Info(this, "Some of the people you picked were already on the task.");
        }

        /// <summary>
        /// Returns the trimmed reply, warning and focusing the box when it is empty; callers stop
        /// on an empty result.
        /// </summary>
        private string ReplyText()
        {
            string text = (memReply.Text ?? "").Trim();
            if (text.Length == 0)
            {
                TaskUi.Warn(this, "Write your reply first.");
                memReply.Focus();
            }
            return text;
        }

        private void bbiReplyAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsNewTask) return;
            string text = ReplyText();
            if (text.Length == 0) return;

            // If the store call fails, the reply stays in the box so it isn't lost.
            try { _store.ReplyToAll(_row, _user, text); }
            catch (Exception ex) { TaskUi.Error(this, "send your reply", ex); return; }

            try
            {
                CustomerNotesLog.Add(_row, _user, text);
            }
            catch (Exception ex) { TaskUi.Error(this, "add the reply to the customer's notes (the reply was sent)", ex); }

            memReply.Text = "";
            Reload();
        }

        private void bbiReplyPrivate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The reply goes into the thread chosen in the combo, not necessarily the row that was
            // opened.
            TaskRecord target = SelectedPrivateRow();
            if (IsNewTask || target == null) return;

            string text = ReplyText();
            if (text.Length == 0) return;

            int keep;
            try { _store.ReplyPrivately(target, _user, text); }
            catch (Exception ex) { TaskUi.Error(this, "send your reply", ex); return; }

            memReply.Text = "";
            keep = target.IdKey;
            Reload();

            // Reload resets the combo to the opened row's thread, so the thread just written to is
            // reselected by id; because the handler is hooked again, this also shows its text. The
            // Private tab is then brought forward.
            int i = _privateRows.FindIndex(r => r.IdKey == keep);
            if (i >= 0) cboPrivateWith.SelectedIndex = i;
            tabTalk.SelectedTabPage = lcgPrivate;
        }


        private void bbiCloseMine_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Whatever is in the reply box goes with the close, even if empty.
            if (IsNewTask || !TaskRules.CanCloseMyCopy(_row, _user)) return;

            if (!TaskUi.Confirm(this, $"Close your copy of this task? {TaskNames.Normalize(_row.SenderName)} will see that you closed it."))
                return;

            try { _store.CloseMyCopy(_row, _user, memReply.Text); }
            catch (Exception ex) { TaskUi.Error(this, "close the task", ex); return; }

            _closingConfirmed = true;
            Close();
        }

        private void bbiComplete_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsNewTask || !CanManage) return;

            // Completing doesn't save edited details, so the user is asked first whether to lose
            // them, then asked to confirm the completion itself.
            if (DetailsChanged() && !TaskUi.Confirm(this, "Your changes to the task details won't be saved. Complete it anyway?"))
                return;

            if (!TaskUi.Confirm(this, "Complete this task for everyone on it?"))
                return;

            // The reply box text is passed along with the completion.
            try { _store.Complete(_row, _user, memReply.Text); }
            catch (Exception ex) { TaskUi.Error(this, "complete the task", ex); return; }

            _closingConfirmed = true;
            Close();
        }

        private void bbiPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsNewTask) return;

            try
            {
                // The report gets a one-item list built from the row, the conversation and the
                // thread exactly as displayed.
                var rpt = new rptTaskN
                {
                    DataSource = new List<TaskPrintModel>
                    {
                        TaskPrintModel.Create(_row, _conversation, memThread.Text, _user)
                    }
                };
                new ReportPrintTool(rpt, false).ShowRibbonPreview();
            }
            catch (Exception ex) { TaskUi.Error(this, "print the task", ex); }
        }

        private void bbiCloseForm_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Goes through FormClosing, so the unsaved-changes question still applies.
            Close();
        }

        private void cboPrivateWith_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPrivateThread();
        }

        // Pulls the task again.
        private void Reload()
        {
            try { LoadTask(_row.IdKey, false); }
            catch (Exception ex) { TaskUi.Error(this, "reload the task", ex); }
        }

        /// <summary>
        /// Closes the form made itself, and closes not started by the user, pass straight through.
        /// </summary>
        private void frmTaskN_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_closingConfirmed || e.CloseReason != CloseReason.UserClosing) return;

            // Only a close by the user risks anything.
            bool unsaved = IsNewTask
                ? !string.IsNullOrWhiteSpace(txtSubject.Text) || !string.IsNullOrWhiteSpace(memNotes.Text)
                : DetailsChanged() || !string.IsNullOrWhiteSpace(memReply.Text) || TokenValues().Any();

            if (unsaved)
            {
                string q = IsNewTask
                    ? "Close without sending this task?"
                    : "Close without saving your changes?";
                if (!TaskUi.Confirm(this, q)) e.Cancel = true;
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

        // ---------- Designer code ----------
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.BarButtonItem bbiSend;
        private DevExpress.XtraBars.BarButtonItem bbiSave;
        private DevExpress.XtraBars.BarButtonItem bbiReplyAll;
        private DevExpress.XtraBars.BarButtonItem bbiReplyPrivate;
        private DevExpress.XtraBars.BarButtonItem bbiCloseMine;
        private DevExpress.XtraBars.BarButtonItem bbiComplete;
        private DevExpress.XtraBars.BarButtonItem bbiOpenDocument;
        private DevExpress.XtraBars.BarButtonItem bbiSms;
        private DevExpress.XtraBars.BarButtonItem bbiMail;
        private DevExpress.XtraBars.BarButtonItem bbiBackorder;
        private DevExpress.XtraBars.BarButtonItem bbiPrint;
        private DevExpress.XtraBars.BarButtonItem bbiCloseForm;
        private DevExpress.XtraBars.BarButtonItem bbiFromTemplate;
        private DevExpress.XtraBars.BarButtonItem bbiSaveTemplate;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageTask;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgRespond;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgDocument;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgForm;
        private DevExpress.XtraLayout.LayoutControl layoutControl;
        private DevExpress.XtraEditors.LabelControl lblStatus;
        /// <summary>
        /// Set up to hold its value as a list, which is the form TokenValues mostly receives.
        /// </summary>
        private DevExpress.XtraEditors.TokenEdit tokTo;
        private DevExpress.XtraEditors.MemoEdit memRecipients;
        private DevExpress.XtraEditors.ComboBoxEdit cboTask;
        private DevExpress.XtraEditors.DateEdit dteTarget;
        private DevExpress.XtraEditors.TextEdit txtSubject;
        private DevExpress.XtraEditors.ToggleSwitch tglResponse;
        private DevExpress.XtraEditors.TextEdit txtDocument;
        private DevExpress.XtraEditors.TextEdit txtName;
        private DevExpress.XtraEditors.MemoEdit memNotes;
        private DevExpress.XtraEditors.MemoEdit memThread;
        private DevExpress.XtraEditors.ComboBoxEdit cboPrivateWith;
        private DevExpress.XtraEditors.MemoEdit memPrivate;
        private DevExpress.XtraEditors.MemoEdit memReply;
        private DevExpress.XtraLayout.LayoutControlGroup layoutRoot;
        private DevExpress.XtraLayout.LayoutControlGroup lcgDetails;
        private DevExpress.XtraLayout.LayoutControlItem lciStatus;
        private DevExpress.XtraLayout.LayoutControlItem lciTo;
        private DevExpress.XtraLayout.LayoutControlItem lciRecipients;
        private DevExpress.XtraLayout.LayoutControlItem lciTask;
        private DevExpress.XtraLayout.LayoutControlItem lciTarget;
        private DevExpress.XtraLayout.LayoutControlItem lciSubject;
        private DevExpress.XtraLayout.LayoutControlItem lciResponse;
        private DevExpress.XtraLayout.LayoutControlItem lciDocument;
        private DevExpress.XtraLayout.LayoutControlItem lciName;
        private DevExpress.XtraLayout.LayoutControlItem lciNotes;
        private DevExpress.XtraLayout.LayoutControlGroup lcgTalk;
        private DevExpress.XtraLayout.TabbedControlGroup tabTalk;
        private DevExpress.XtraLayout.LayoutControlGroup lcgThread;
        private DevExpress.XtraLayout.LayoutControlItem lciThread;
        private DevExpress.XtraLayout.LayoutControlGroup lcgPrivate;
        private DevExpress.XtraLayout.LayoutControlItem lciPrivateWith;
        private DevExpress.XtraLayout.LayoutControlItem lciPrivate;
        private DevExpress.XtraLayout.LayoutControlItem lciReply;
        /// <summary>
        /// Its Changed event is hooked in InitializeComponent to refresh the shared thread.
        /// </summary>
        private ctrlTaskAttachments attachmentsBox;
        private DevExpress.XtraLayout.LayoutControlItem lciAttachments;

        /// <summary>
        /// Lays out the task details on the left and the conversation on the right, with "Everyone"
        /// and "Private replies" tabs above the reply box, and hooks up every handler, Load and
        /// FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.bbiSend = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSave = new DevExpress.XtraBars.BarButtonItem();
            this.bbiReplyAll = new DevExpress.XtraBars.BarButtonItem();
            this.bbiReplyPrivate = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCloseMine = new DevExpress.XtraBars.BarButtonItem();
            this.bbiComplete = new DevExpress.XtraBars.BarButtonItem();
            this.bbiOpenDocument = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSms = new DevExpress.XtraBars.BarButtonItem();
            this.bbiMail = new DevExpress.XtraBars.BarButtonItem();
            this.bbiBackorder = new DevExpress.XtraBars.BarButtonItem();
            this.bbiPrint = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCloseForm = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFromTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSaveTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageTask = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgRespond = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgDocument = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgForm = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.lblStatus = new DevExpress.XtraEditors.LabelControl();
            this.tokTo = new DevExpress.XtraEditors.TokenEdit();
            this.memRecipients = new DevExpress.XtraEditors.MemoEdit();
            this.cboTask = new DevExpress.XtraEditors.ComboBoxEdit();
            this.dteTarget = new DevExpress.XtraEditors.DateEdit();
            this.txtSubject = new DevExpress.XtraEditors.TextEdit();
            this.tglResponse = new DevExpress.XtraEditors.ToggleSwitch();
            this.txtDocument = new DevExpress.XtraEditors.TextEdit();
            this.txtName = new DevExpress.XtraEditors.TextEdit();
            this.memNotes = new DevExpress.XtraEditors.MemoEdit();
            this.memThread = new DevExpress.XtraEditors.MemoEdit();
            this.cboPrivateWith = new DevExpress.XtraEditors.ComboBoxEdit();
            this.memPrivate = new DevExpress.XtraEditors.MemoEdit();
            this.memReply = new DevExpress.XtraEditors.MemoEdit();
            this.layoutRoot = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lcgDetails = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciStatus = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTo = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciRecipients = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTask = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTarget = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciSubject = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciResponse = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciDocument = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciNotes = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgTalk = new DevExpress.XtraLayout.LayoutControlGroup();
            this.tabTalk = new DevExpress.XtraLayout.TabbedControlGroup();
            this.lcgThread = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciThread = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgPrivate = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciPrivateWith = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciPrivate = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciReply = new DevExpress.XtraLayout.LayoutControlItem();
            this.attachmentsBox = new PriteMex.ctrlTaskAttachments();
            this.lciAttachments = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
            this.layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tokTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memRecipients.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTask.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dteTarget.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dteTarget.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tglResponse.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDocument.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memNotes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memThread.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboPrivateWith.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memPrivate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memReply.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutRoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciRecipients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTarget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSubject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciResponse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDocument)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgTalk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabTalk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgThread)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciThread)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgPrivate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPrivateWith)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPrivate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciReply)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAttachments)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbonControl
            // 
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.bbiSend,
            this.bbiSave,
            this.bbiReplyAll,
            this.bbiReplyPrivate,
            this.bbiCloseMine,
            this.bbiComplete,
            this.bbiOpenDocument,
            this.bbiSms,
            this.bbiMail,
            this.bbiBackorder,
            this.bbiPrint,
            this.bbiCloseForm,
            this.bbiFromTemplate,
            this.bbiSaveTemplate});
            this.ribbonControl.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl.MaxItemId = 15;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageTask});
            this.ribbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office365;
            this.ribbonControl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
            this.ribbonControl.ShowToolbarCustomizeItem = false;
            this.ribbonControl.Size = new System.Drawing.Size(1040, 126);
            this.ribbonControl.Toolbar.ShowCustomizeItem = false;
            this.ribbonControl.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // bbiSend
            // 
            this.bbiSend.Caption = "Send";
            this.bbiSend.Id = 1;
            this.bbiSend.Name = "bbiSend";
            this.bbiSend.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSend_ItemClick);
            // 
            // bbiSave
            // 
            this.bbiSave.Caption = "Save changes";
            this.bbiSave.Id = 2;
            this.bbiSave.Name = "bbiSave";
            this.bbiSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSave_ItemClick);
            // 
            // bbiReplyAll
            // 
            this.bbiReplyAll.Caption = "Reply to all";
            this.bbiReplyAll.Id = 3;
            this.bbiReplyAll.Name = "bbiReplyAll";
            this.bbiReplyAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiReplyAll_ItemClick);
            // 
            // bbiReplyPrivate
            // 
            this.bbiReplyPrivate.Caption = "Reply privately";
            this.bbiReplyPrivate.Id = 4;
            this.bbiReplyPrivate.Name = "bbiReplyPrivate";
            this.bbiReplyPrivate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiReplyPrivate_ItemClick);
            // 
            // bbiCloseMine
            // 
            this.bbiCloseMine.Caption = "Close my copy";
            this.bbiCloseMine.Id = 5;
            this.bbiCloseMine.Name = "bbiCloseMine";
            this.bbiCloseMine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCloseMine_ItemClick);
            // 
            // bbiComplete
            // 
            this.bbiComplete.Caption = "Complete task";
            this.bbiComplete.Id = 6;
            this.bbiComplete.Name = "bbiComplete";
            this.bbiComplete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiComplete_ItemClick);
            // 
            // bbiOpenDocument
            // 
            this.bbiOpenDocument.Caption = "Open document";
            this.bbiOpenDocument.Id = 7;
            this.bbiOpenDocument.Name = "bbiOpenDocument";
            this.bbiOpenDocument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiOpenDocument_ItemClick);
            // 
            // bbiSms
            // 
            this.bbiSms.Caption = "Send SMS";
            this.bbiSms.Id = 8;
            this.bbiSms.Name = "bbiSms";
            this.bbiSms.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSms_ItemClick);
            // 
            // bbiMail
            // 
            this.bbiMail.Caption = "Send e-mail";
            this.bbiMail.Id = 9;
            this.bbiMail.Name = "bbiMail";
            this.bbiMail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiMail_ItemClick);
            // 
            // bbiBackorder
            // 
            this.bbiBackorder.Caption = "New backorder";
            this.bbiBackorder.Id = 10;
            this.bbiBackorder.Name = "bbiBackorder";
            this.bbiBackorder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiBackorder_ItemClick);
            // 
            // bbiPrint
            // 
            this.bbiPrint.Caption = "Print";
            this.bbiPrint.Id = 11;
            this.bbiPrint.Name = "bbiPrint";
            this.bbiPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiPrint_ItemClick);
            // 
            // bbiFromTemplate
            // 
            this.bbiFromTemplate.Caption = "From template";
            this.bbiFromTemplate.Id = 13;
            this.bbiFromTemplate.Name = "bbiFromTemplate";
            this.bbiFromTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFromTemplate_ItemClick);
            // 
            // bbiSaveTemplate
            // 
            this.bbiSaveTemplate.Caption = "Save as template";
            this.bbiSaveTemplate.Id = 14;
            this.bbiSaveTemplate.Name = "bbiSaveTemplate";
            this.bbiSaveTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSaveTemplate_ItemClick);
            // 
            // bbiCloseForm
            // 
            this.bbiCloseForm.Caption = "Close";
            this.bbiCloseForm.Id = 12;
            this.bbiCloseForm.Name = "bbiCloseForm";
            this.bbiCloseForm.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCloseForm_ItemClick);
            // 
            // ribbonPageTask
            // 
            this.ribbonPageTask.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgRespond,
            this.rpgDocument,
            this.rpgForm});
            this.ribbonPageTask.Name = "ribbonPageTask";
            this.ribbonPageTask.Text = "Task";
            // 
            // rpgRespond
            // 
            this.rpgRespond.ItemLinks.Add(this.bbiSend);
            this.rpgRespond.ItemLinks.Add(this.bbiFromTemplate);
            this.rpgRespond.ItemLinks.Add(this.bbiSaveTemplate);
            this.rpgRespond.ItemLinks.Add(this.bbiSave);
            this.rpgRespond.ItemLinks.Add(this.bbiReplyAll);
            this.rpgRespond.ItemLinks.Add(this.bbiReplyPrivate);
            this.rpgRespond.ItemLinks.Add(this.bbiCloseMine);
            this.rpgRespond.ItemLinks.Add(this.bbiComplete);
            this.rpgRespond.Name = "rpgRespond";
            this.rpgRespond.Text = "Task";
            // 
            // rpgDocument
            // 
            this.rpgDocument.ItemLinks.Add(this.bbiOpenDocument);
            this.rpgDocument.ItemLinks.Add(this.bbiSms);
            this.rpgDocument.ItemLinks.Add(this.bbiMail);
            this.rpgDocument.ItemLinks.Add(this.bbiBackorder);
            this.rpgDocument.Name = "rpgDocument";
            this.rpgDocument.Text = "Document";
            // 
            // rpgForm
            // 
            this.rpgForm.ItemLinks.Add(this.bbiPrint);
            this.rpgForm.ItemLinks.Add(this.bbiCloseForm);
            this.rpgForm.Name = "rpgForm";
            this.rpgForm.Text = "";
            // 
            // layoutControl
            // 
            this.layoutControl.Controls.Add(this.lblStatus);
            this.layoutControl.Controls.Add(this.tokTo);
            this.layoutControl.Controls.Add(this.memRecipients);
            this.layoutControl.Controls.Add(this.cboTask);
            this.layoutControl.Controls.Add(this.dteTarget);
            this.layoutControl.Controls.Add(this.txtSubject);
            this.layoutControl.Controls.Add(this.tglResponse);
            this.layoutControl.Controls.Add(this.txtDocument);
            this.layoutControl.Controls.Add(this.txtName);
            this.layoutControl.Controls.Add(this.memNotes);
            this.layoutControl.Controls.Add(this.memThread);
            this.layoutControl.Controls.Add(this.cboPrivateWith);
            this.layoutControl.Controls.Add(this.memPrivate);
            this.layoutControl.Controls.Add(this.memReply);
            this.layoutControl.Controls.Add(this.attachmentsBox);
            this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl.Location = new System.Drawing.Point(0, 126);
            this.layoutControl.Name = "layoutControl";
            this.layoutControl.Root = this.layoutRoot;
            this.layoutControl.Size = new System.Drawing.Size(1040, 574);
            this.layoutControl.TabIndex = 0;
            // 
            // lblStatus
            // 
            this.lblStatus.AllowHtmlString = true;
            this.lblStatus.Location = new System.Drawing.Point(24, 45);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(472, 20);
            this.lblStatus.StyleController = this.layoutControl;
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "New task";
            // 
            // tokTo
            // 
            this.tokTo.Location = new System.Drawing.Point(130, 69);
            this.tokTo.Name = "tokTo";
            this.tokTo.Properties.EditMode = DevExpress.XtraEditors.TokenEditMode.Manual;
            this.tokTo.Properties.EditValueType = DevExpress.XtraEditors.TokenEditValueType.List;
            this.tokTo.Properties.Separators.AddRange(new[] {
            ",",
            ";"});
            this.tokTo.Size = new System.Drawing.Size(366, 20);
            this.tokTo.StyleController = this.layoutControl;
            this.tokTo.TabIndex = 1;
            // 
            // memRecipients
            // 
            this.memRecipients.Location = new System.Drawing.Point(130, 93);
            this.memRecipients.Name = "memRecipients";
            this.memRecipients.Properties.ReadOnly = true;
            this.memRecipients.Size = new System.Drawing.Size(366, 48);
            this.memRecipients.StyleController = this.layoutControl;
            this.memRecipients.TabIndex = 2;
            this.memRecipients.TabStop = false;
            // 
            // cboTask
            // 
            this.cboTask.Location = new System.Drawing.Point(130, 145);
            this.cboTask.MenuManager = this.ribbonControl;
            this.cboTask.Name = "cboTask";
            this.cboTask.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboTask.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboTask.Size = new System.Drawing.Size(366, 20);
            this.cboTask.StyleController = this.layoutControl;
            this.cboTask.TabIndex = 3;
            // 
            // dteTarget
            // 
            this.dteTarget.EditValue = null;
            this.dteTarget.Location = new System.Drawing.Point(130, 169);
            this.dteTarget.MenuManager = this.ribbonControl;
            this.dteTarget.Name = "dteTarget";
            this.dteTarget.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dteTarget.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dteTarget.Size = new System.Drawing.Size(366, 20);
            this.dteTarget.StyleController = this.layoutControl;
            this.dteTarget.TabIndex = 4;
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(130, 169);
            this.txtSubject.MenuManager = this.ribbonControl;
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Properties.MaxLength = 255;
            this.txtSubject.Size = new System.Drawing.Size(366, 20);
            this.txtSubject.StyleController = this.layoutControl;
            this.txtSubject.TabIndex = 5;
            // 
            // tglResponse
            // 
            this.tglResponse.EditValue = true;
            this.tglResponse.Location = new System.Drawing.Point(130, 193);
            this.tglResponse.MenuManager = this.ribbonControl;
            this.tglResponse.Name = "tglResponse";
            this.tglResponse.Properties.OffText = "No, info only";
            this.tglResponse.Properties.OnText = "Yes";
            this.tglResponse.Size = new System.Drawing.Size(366, 20);
            this.tglResponse.StyleController = this.layoutControl;
            this.tglResponse.TabIndex = 6;
            // 
            // txtDocument
            // 
            this.txtDocument.Location = new System.Drawing.Point(130, 217);
            this.txtDocument.MenuManager = this.ribbonControl;
            this.txtDocument.Name = "txtDocument";
            this.txtDocument.Properties.ReadOnly = true;
            this.txtDocument.Size = new System.Drawing.Size(366, 20);
            this.txtDocument.StyleController = this.layoutControl;
            this.txtDocument.TabIndex = 7;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(130, 241);
            this.txtName.MenuManager = this.ribbonControl;
            this.txtName.Name = "txtName";
            this.txtName.Properties.ReadOnly = true;
            this.txtName.Size = new System.Drawing.Size(366, 20);
            this.txtName.StyleController = this.layoutControl;
            this.txtName.TabIndex = 8;
            // 
            // memNotes
            // 
            this.memNotes.Location = new System.Drawing.Point(24, 281);
            this.memNotes.MenuManager = this.ribbonControl;
            this.memNotes.Name = "memNotes";
            this.memNotes.Properties.NullValuePrompt = "What needs doing";
            this.memNotes.Size = new System.Drawing.Size(472, 129);
            this.memNotes.StyleController = this.layoutControl;
            this.memNotes.TabIndex = 9;

            // ctrlTaskAttachments
            // 
            this.attachmentsBox.Location = new System.Drawing.Point(24, 431);
            this.attachmentsBox.Name = "attachmentsBox";
            this.attachmentsBox.Size = new System.Drawing.Size(472, 120);
            this.attachmentsBox.TabIndex = 14;
            this.attachmentsBox.Changed += new System.EventHandler(this.attachmentsBox_Changed);
            // 
            // memThread
            // 
            this.memThread.Location = new System.Drawing.Point(536, 92);
            this.memThread.MenuManager = this.ribbonControl;
            this.memThread.Name = "memThread";
            this.memThread.Properties.ReadOnly = true;
            this.memThread.Size = new System.Drawing.Size(468, 309);
            this.memThread.StyleController = this.layoutControl;
            this.memThread.TabIndex = 10;
            // 
            // cboPrivateWith
            // 
            this.cboPrivateWith.Location = new System.Drawing.Point(642, 92);
            this.cboPrivateWith.MenuManager = this.ribbonControl;
            this.cboPrivateWith.Name = "cboPrivateWith";
            this.cboPrivateWith.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboPrivateWith.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboPrivateWith.Size = new System.Drawing.Size(362, 20);
            this.cboPrivateWith.StyleController = this.layoutControl;
            this.cboPrivateWith.TabIndex = 11;
            this.cboPrivateWith.SelectedIndexChanged += new System.EventHandler(this.cboPrivateWith_SelectedIndexChanged);
            // 
            // memPrivate
            // 
            this.memPrivate.Location = new System.Drawing.Point(536, 116);
            this.memPrivate.MenuManager = this.ribbonControl;
            this.memPrivate.Name = "memPrivate";
            this.memPrivate.Properties.ReadOnly = true;
            this.memPrivate.Size = new System.Drawing.Size(468, 285);
            this.memPrivate.StyleController = this.layoutControl;
            this.memPrivate.TabIndex = 12;
            // 
            // memReply
            // 
            this.memReply.Location = new System.Drawing.Point(524, 433);
            this.memReply.MenuManager = this.ribbonControl;
            this.memReply.Name = "memReply";
            this.memReply.Properties.NullValuePrompt = "Write a reply, then pick Reply to all or Reply privately";
            this.memReply.Size = new System.Drawing.Size(492, 117);
            this.memReply.StyleController = this.layoutControl;
            this.memReply.TabIndex = 13;
            // 
            // layoutRoot
            // 
            this.layoutRoot.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutRoot.GroupBordersVisible = false;
            this.layoutRoot.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcgDetails,
            this.lcgTalk});
            this.layoutRoot.Name = "layoutRoot";
            this.layoutRoot.Size = new System.Drawing.Size(1040, 574);
            this.layoutRoot.TextVisible = false;
            // 
            // lcgDetails
            // 
            this.lcgDetails.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciStatus,
            this.lciTo,
            this.lciRecipients,
            this.lciTask,
            this.lciTarget,
            this.lciSubject,
            this.lciResponse,
            this.lciDocument,
            this.lciName,
            this.lciNotes,
            this.lciAttachments});
            this.lcgDetails.Location = new System.Drawing.Point(0, 0);
            this.lcgDetails.Name = "lcgDetails";
            this.lcgDetails.Size = new System.Drawing.Size(500, 554);
            this.lcgDetails.Text = "Task";
            // 
            // lciStatus
            // 
            this.lciStatus.Control = this.lblStatus;
            this.lciStatus.Location = new System.Drawing.Point(0, 0);
            this.lciStatus.Name = "lciStatus";
            this.lciStatus.Size = new System.Drawing.Size(476, 24);
            this.lciStatus.TextVisible = false;
            // 
            // lciTo
            // 
            this.lciTo.Control = this.tokTo;
            this.lciTo.Location = new System.Drawing.Point(0, 24);
            this.lciTo.Name = "lciTo";
            this.lciTo.Size = new System.Drawing.Size(476, 24);
            this.lciTo.Text = "To";
            this.lciTo.TextSize = new System.Drawing.Size(94, 13);
            // 
            // lciRecipients
            // 
            this.lciRecipients.Control = this.memRecipients;
            this.lciRecipients.Location = new System.Drawing.Point(0, 48);
            this.lciRecipients.Name = "lciRecipients";
            this.lciRecipients.Size = new System.Drawing.Size(476, 52);
            this.lciRecipients.Text = "Recipients";
            this.lciRecipients.TextSize = new System.Drawing.Size(94, 13);
            // 
            // lciTask
            // 
            this.lciTask.Control = this.cboTask;
            this.lciTask.Location = new System.Drawing.Point(0, 100);
            this.lciTask.Name = "lciTask";
            this.lciTask.Size = new System.Drawing.Size(476, 24);
            this.lciTask.Text = "Task";
            this.lciTask.TextSize = new System.Drawing.Size(94, 13);
            // 
            // lciTarget
            // 
            this.lciTarget.Control = this.dteTarget;
            this.lciTarget.Location = new System.Drawing.Point(0, 124);
            this.lciTarget.Name = "lciTarget";
            this.lciTarget.Size = new System.Drawing.Size(476, 24);
            this.lciTarget.Text = "Target date";
            this.lciTarget.TextSize = new System.Drawing.Size(94, 13);
            // 
            // lciSubject
            // 
            this.lciSubject.Control = this.txtSubject;
            this.lciSubject.Location = new System.Drawing.Point(0, 148);
            this.lciSubject.Name = "lciSubject";
            this.lciSubject.Size = new System.Drawing.Size(476, 24);
            this.lciSubject.Text = "Subject";
            this.lciSubject.TextSize = new System.Drawing.Size(94, 13);
            // 
            // lciResponse
            // 
            this.lciResponse.Control = this.tglResponse;
            this.lciResponse.Location = new System.Drawing.Point(0, 172);
            this.lciResponse.Name = "lciResponse";
            this.lciResponse.Size = new System.Drawing.Size(476, 24);
            this.lciResponse.Text = "Reply needed";
            this.lciResponse.TextSize = new System.Drawing.Size(94, 13);
            // 
            // lciDocument
            // 
            this.lciDocument.Control = this.txtDocument;
            this.lciDocument.Location = new System.Drawing.Point(0, 196);
            this.lciDocument.Name = "lciDocument";
            this.lciDocument.Size = new System.Drawing.Size(476, 24);
            this.lciDocument.Text = "Linked to";
            this.lciDocument.TextSize = new System.Drawing.Size(94, 13);
            // 
            // lciName
            // 
            this.lciName.Control = this.txtName;
            this.lciName.Location = new System.Drawing.Point(0, 220);
            this.lciName.Name = "lciName";
            this.lciName.Size = new System.Drawing.Size(476, 24);
            this.lciName.Text = "Customer / supplier";
            this.lciName.TextSize = new System.Drawing.Size(94, 13);
            // 
            // lciNotes
            // 
            this.lciNotes.Control = this.memNotes;
            this.lciNotes.Location = new System.Drawing.Point(0, 244);
            this.lciNotes.Name = "lciNotes";
            this.lciNotes.Size = new System.Drawing.Size(476, 145);
            this.lciNotes.Text = "Task notes";
            this.lciNotes.TextLocation = DevExpress.Utils.Locations.Top;
            this.lciNotes.TextSize = new System.Drawing.Size(94, 13);
            // 
            // lciAttachments
            //
            this.lciAttachments.Control = this.attachmentsBox;
            this.lciAttachments.Location = new System.Drawing.Point(0, 389);
            this.lciAttachments.MinSize = new System.Drawing.Size(200, 100);
            this.lciAttachments.Name = "lciAttachments";
            this.lciAttachments.Size = new System.Drawing.Size(476, 140);
            this.lciAttachments.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciAttachments.Text = "Attachments";
            this.lciAttachments.TextLocation = DevExpress.Utils.Locations.Top;
            this.lciAttachments.TextSize = new System.Drawing.Size(94, 13);
            // 
            // lcgTalk
            // 
            this.lcgTalk.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.tabTalk,
            this.lciReply});
            this.lcgTalk.Location = new System.Drawing.Point(500, 0);
            this.lcgTalk.Name = "lcgTalk";
            this.lcgTalk.Size = new System.Drawing.Size(520, 554);
            this.lcgTalk.Text = "Conversation";
            // 
            // tabTalk
            // 
            this.tabTalk.Location = new System.Drawing.Point(0, 0);
            this.tabTalk.Name = "tabTalk";
            this.tabTalk.SelectedTabPage = this.lcgThread;
            this.tabTalk.Size = new System.Drawing.Size(496, 360);
            this.tabTalk.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcgThread,
            this.lcgPrivate});
            // 
            // lcgThread
            // 
            this.lcgThread.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciThread});
            this.lcgThread.Location = new System.Drawing.Point(0, 0);
            this.lcgThread.Name = "lcgThread";
            this.lcgThread.Size = new System.Drawing.Size(472, 313);
            this.lcgThread.Text = "Everyone";
            // 
            // lciThread
            // 
            this.lciThread.Control = this.memThread;
            this.lciThread.Location = new System.Drawing.Point(0, 0);
            this.lciThread.Name = "lciThread";
            this.lciThread.Size = new System.Drawing.Size(472, 313);
            this.lciThread.TextVisible = false;
            // 
            // lcgPrivate
            // 
            this.lcgPrivate.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciPrivateWith,
            this.lciPrivate});
            this.lcgPrivate.Location = new System.Drawing.Point(0, 0);
            this.lcgPrivate.Name = "lcgPrivate";
            this.lcgPrivate.Size = new System.Drawing.Size(472, 313);
            this.lcgPrivate.Text = "Private replies";
            // 
            // lciPrivateWith
            // 
            this.lciPrivateWith.Control = this.cboPrivateWith;
            this.lciPrivateWith.Location = new System.Drawing.Point(0, 0);
            this.lciPrivateWith.Name = "lciPrivateWith";
            this.lciPrivateWith.Size = new System.Drawing.Size(472, 24);
            this.lciPrivateWith.Text = "Between you and";
            this.lciPrivateWith.TextSize = new System.Drawing.Size(94, 13);
            // 
            // lciPrivate
            // 
            this.lciPrivate.Control = this.memPrivate;
            this.lciPrivate.Location = new System.Drawing.Point(0, 24);
            this.lciPrivate.Name = "lciPrivate";
            this.lciPrivate.Size = new System.Drawing.Size(472, 289);
            this.lciPrivate.TextVisible = false;
            // 
            // lciReply
            // 
            this.lciReply.Control = this.memReply;
            this.lciReply.Location = new System.Drawing.Point(0, 360);
            this.lciReply.Name = "lciReply";
            this.lciReply.Size = new System.Drawing.Size(496, 149);
            this.lciReply.Text = "Your reply";
            this.lciReply.TextLocation = DevExpress.Utils.Locations.Top;
            this.lciReply.TextSize = new System.Drawing.Size(94, 13);
            // 
            // frmTaskN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1040, 700);
            this.Controls.Add(this.layoutControl);
            this.Controls.Add(this.ribbonControl);
            this.MinimumSize = new System.Drawing.Size(800, 560);
            this.Name = "frmTaskN";
            this.Ribbon = this.ribbonControl;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Task";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTaskN_FormClosing);
            this.Load += new System.EventHandler(this.frmTaskN_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
            this.layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tokTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memRecipients.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTask.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dteTarget.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dteTarget.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tglResponse.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDocument.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memNotes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memThread.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboPrivateWith.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memPrivate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memReply.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutRoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciRecipients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTarget)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSubject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciResponse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDocument)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgTalk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabTalk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgThread)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciThread)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgPrivate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPrivateWith)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPrivate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciReply)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAttachments)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// The ITaskForm members forward straight to the Form's own, so callers using the interface
        /// get ordinary form behaviour.
        /// </summary>
        bool ITaskForm.TopMost { get => base.TopMost; set => base.TopMost = value; }
        FormStartPosition ITaskForm.StartPosition { get => base.StartPosition; set => base.StartPosition = value; }
        FormBorderStyle ITaskForm.FormBorderStyle { get => base.FormBorderStyle; set => base.FormBorderStyle = value; }

        void ITaskForm.BringToFront()
        {
            BringToFront();
        }

        void ITaskForm.Show()
        {
            Show();
        }

        /// <summary>
        /// Shown modally without an owner window.
        /// </summary>
        DialogResult ITaskForm.ShowDialog()
        {
            return ShowDialog();
        }
    }
}
