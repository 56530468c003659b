/*
 * Runs the task manager window: it loads the signed-in user's active tasks once per refresh and
 * sorts them into folders, a kanban board or a month calendar. The same task list feeds every
 * view. Each fill ends by previewing one task, which sets what the quick-reply box, the Open and
 * Complete buttons and the attachments panel may do. Actions such as replying, completing, moving
 * a target date or closing a task window all end in Reload. Reload reads the store again and
 * refills whichever view is showing, keeping the chosen task focused when it still appears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Tile;
using DevExpress.XtraScheduler;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraScheduler.Printing;
using PriteMex.Data;

namespace PriteMex
{
    /// <summary>
    /// The task manager: your tasks by folder, on a board and on a calendar, with a preview
    /// of the focused task and quick replies to it.
    /// </summary>
    public class frmTasksMain : RibbonForm
    {
        /// <summary>
        /// List and Board both draw inside gridTasks by swapping its MainView. Calendar hides the
        /// grid and shows schedulerControl instead.
        /// </summary>
        private enum ViewMode { List, Board, Calendar }

        /// <summary>
        /// How far back the Completed folder reads. At 183 days it matches the "completed in the
        /// last 6 months" text in the status bar.
        /// </summary>
        private static readonly TimeSpan CompletedWindow = TimeSpan.FromDays(183);

        /// <summary>
        /// Set in the Load handler from TaskUi.CurrentUser. Every rule check and store call in this
        /// form passes it.
        /// </summary>
        private string _user;
        /// <summary>
        /// Only meaningful in List mode; the Board and Calendar fills ignore it.
        /// </summary>
        private TaskFolder _folder;
        private readonly TaskStore _store = new TaskStore();
        /// <summary>
        /// Maps the seven folder items in the accordion to their folders. The group headers and the
        /// Board and Calendar items are left out, so a click on them falls through in
        /// accordionFolders_ElementClick.
        /// </summary>
        private readonly Dictionary<AccordionControlElement, TaskFolder> _folders =
            new Dictionary<AccordionControlElement, TaskFolder>();
        /// <summary>
        /// Holds the captions as set in InitializeComponent. UpdateFolderCounts always rebuilds
        /// from these, so the counts never pile up, as in "New (3) (2)".
        /// </summary>
        private readonly Dictionary<TaskFolder, string> _folderCaptions = new Dictionary<TaskFolder, string>();
        /// <summary>
        /// Active tasks from the last Reload. Completed tasks are not in it and are read from the
        /// store only when the Completed folder fills.
        /// </summary>
        private List<TaskRecord> _active = new List<TaskRecord>();
        /// <summary>
        /// Computed from _active on every Reload and passed to TaskRules.FoldersFor and
        /// TaskViews.BoardRows, so it must be refreshed before the counts and fills run.
        /// </summary>
        private HashSet<int> _senderCopies = new HashSet<int>();
        /// <summary>
        /// The task shown in the preview pane, as read again from the store, or null. ShowPreview
        /// resets it first, so after a failed read it stays null instead of pointing at the old
        /// task.
        /// </summary>
        private TaskRecord _preview;
        /// <summary>
        /// True only when the previewed task was sent by the user and
        /// TaskRules.CanManageConversation allows it. It gates Complete and is passed to the
        /// attachments control.
        /// </summary>
        private bool _previewCanManage;
        private ViewMode _mode = ViewMode.List;
        /// <summary>
        /// Ensures the calendar jumps to today only the first time it fills; later refreshes keep
        /// the month the user navigated to.
        /// </summary>
        private bool _calendarShown;
        private System.ComponentModel.IContainer components;
        private RibbonControl ribbonControl;
        private BarButtonItem bbiNew;
        private BarButtonItem bbiOpen;
        private BarButtonItem bbiComplete;
        private BarButtonItem bbiRefresh;
        private BarButtonItem bbiFind;
        private BarButtonItem bbiPrint;
        private BarStaticItem bsiUser;
        private BarStaticItem bsiCount;
        private RibbonPage ribbonPageTasks;
        private RibbonPageGroup rpgTask;
        private RibbonPageGroup rpgView;
        private RibbonPageGroup rpgTeam;
        private BarButtonItem bbiDashboard;
        private BarButtonItem bbiTemplates;
        private RibbonStatusBar ribbonStatusBar;
        private AccordionControl accordionFolders;
        private AccordionControlElement aceFolders;
        private AccordionControlElement aceNew;
        private AccordionControlElement aceMyTurn;
        private AccordionControlElement aceWaiting;
        private AccordionControlElement aceInfo;
        private AccordionControlElement aceSentByMe;
        private AccordionControlElement aceClosed;
        private AccordionControlElement aceCompleted;
        private AccordionControlElement aceViews;
        private AccordionControlElement aceBoard;
        private AccordionControlElement aceCalendar;
        private TileView tileBoard;
        private TileViewColumn colBoardTitle;
        private TileViewColumn colBoardWith;
        private TileViewColumn colBoardDue;
        private TileViewColumn colBoardDocument;
        private TileViewColumn colBoardColumn;
        private TileViewColumn colBoardIdKey;
        private SchedulerControl schedulerControl;
        private SchedulerDataStorage schedulerDataStorage;
        private SplitContainerControl splitMain;
        private GridControl gridTasks;
        private GridView viewTasks;
        private GridColumn colState;
        private RepositoryItemImageComboBox riState;
        private SvgImageCollection svgStateIcons;
        private GridColumn colWith;
        private GridColumn colFrom;
        private GridColumn colTo;
        private GridColumn colSubject;
        private GridColumn colDocument;
        private GridColumn colCustomer;
        private GridColumn colTaskCode;
        private GridColumn colTargetDate;
        private GridColumn colReplyDate;
        private GridColumn colCreated;
        private PanelControl pnlPreview;
        private DevExpress.XtraTab.XtraTabControl tabPreview;
        private DevExpress.XtraTab.XtraTabPage tpThread;
        private MemoEdit memPreviewThread;
        private DevExpress.XtraTab.XtraTabPage tpNotes;
        private MemoEdit memPreviewNotes;
        private DevExpress.XtraTab.XtraTabPage tpPrivate;
        private DevExpress.XtraTab.XtraTabPage tpAttachments;
        private ctrlTaskAttachments previewAttachments;
        private MemoEdit memPreviewPrivate;
        private PanelControl pnlQuickReply;
        private MemoEdit memQuickReply;
        private PanelControl pnlReplyButtons;
        private SimpleButton btnOpenTask;
        private SimpleButton btnReplyPrivate;
        private SimpleButton btnReplyAll;
        private LabelControl lblPreviewMeta;
        private LabelControl lblPreviewSubject;

        /// <summary>The folder the list opens on.</summary>
        public TaskFolder? StartFolder { get; set; }

        /// <summary>
        /// Builds the controls, links each folder item to its folder and records the designer
        /// captions before anything changes them.
        /// </summary>
        public frmTasksMain()
        {
            InitializeComponent();

            _folders[aceNew] = TaskFolder.New;
            _folders[aceMyTurn] = TaskFolder.MyTurn;
            _folders[aceWaiting] = TaskFolder.Waiting;
            _folders[aceInfo] = TaskFolder.Info;
            _folders[aceSentByMe] = TaskFolder.SentByMe;
            _folders[aceClosed] = TaskFolder.Closed;
            _folders[aceCompleted] = TaskFolder.Completed;
            foreach (KeyValuePair<AccordionControlElement, TaskFolder> kv in _folders)
            {
                _folderCaptions[kv.Value] = kv.Key.Text;
            }

            // Also hides the Team ribbon group unless TaskUi.CanSeeTeamWorkload allows it.
            ApplyIcons();
        }

        private void ApplyIcons()
        {
            TaskUi.SetIcon(bbiNew, "outlook%20inspired/newtask");
            TaskUi.SetIcon(bbiOpen, "outlook%20inspired/open");
            TaskUi.SetIcon(bbiComplete, "outlook%20inspired/markcomplete");
            TaskUi.SetIcon(bbiRefresh, "icon%20builder/actions_refresh");
            TaskUi.SetIcon(bbiFind, "outlook%20inspired/find");
            TaskUi.SetIcon(bbiPrint, "outlook%20inspired/print");
            TaskUi.SetIcon(bbiDashboard, "business%20objects/bo_kpi_definition");
            TaskUi.SetIcon(bbiTemplates, "scheduling/recurrence");
            rpgTeam.Visible = TaskUi.CanSeeTeamWorkload;

            aceNew.ImageOptions.SvgImage = TaskUi.Icon(TaskUi.StateIcons[0]);
            aceMyTurn.ImageOptions.SvgImage = TaskUi.Icon(TaskUi.StateIcons[1]);
            aceWaiting.ImageOptions.SvgImage = TaskUi.Icon(TaskUi.StateIcons[2]);
            aceInfo.ImageOptions.SvgImage = TaskUi.Icon(TaskUi.StateIcons[3]);
            aceSentByMe.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_send");
            aceClosed.ImageOptions.SvgImage = TaskUi.Icon(TaskUi.StateIcons[4]);
            aceCompleted.ImageOptions.SvgImage = TaskUi.Icon(TaskUi.StateIcons[5]);
            aceBoard.ImageOptions.SvgImage = TaskUi.Icon("dashboards/treemap");
            aceCalendar.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_calendar");

            // Icons go in StateIcons order under the names "state0", "state1" and so on; the
            // riState items refer to them by image index 0 to 5. An icon that fails to load is
            // skipped.
            for (int i = 0; i < TaskUi.StateIcons.Length; i++)
            {
                SvgImage icon = TaskUi.Icon(TaskUi.StateIcons[i]);
                if (icon != null)
                {
                    svgStateIcons.Add("state" + i, icon);
                }
            }
        }

        /// <summary>
        /// Clears the preview, loads the tasks, then opens a folder. A StartFolder set by the
        /// caller wins. Otherwise the first of New, My turn, Waiting and Info that has any tasks is
        /// chosen; if none has tasks, FirstOrDefault gives the enum's default value.
        /// </summary>
        private void frmTasksMain_Load(object sender, EventArgs e)
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            _user = TaskUi.CurrentUser;
            bsiUser.Caption = "Signed in as " + _user;
            ShowPreview(null);
            // Reload must come before the folder choice, because CountIn reads the _active list it
            // fills.
            Reload(null);

            TaskFolder start = StartFolder ??
                               new[] { TaskFolder.New, TaskFolder.MyTurn, TaskFolder.Waiting, TaskFolder.Info }
                                   .FirstOrDefault(f => CountIn(f) > 0);
            SelectFolder(start);
        }

        /// <summary>
        /// Re-reads the tasks you're on, recounts the folders, and refreshes the current one.
        /// <paramref name="keepIdKey"/> keeps that task focused and open after the refresh.
        /// </summary>
        private void Reload(int? keepIdKey)
        {
            // Any failure to read the store is shown as an error and leaves the earlier lists in
            // place. The cursor is reset in finally either way.
            Cursor = Cursors.WaitCursor;
            try
            {
                _active = _store.GetActiveTasks(_user);
                // Sender copies are found before counting and filling, because both pass this set
                // to FoldersFor.
                _senderCopies = TaskRules.FindSenderCopies(_active);
                UpdateFolderCounts();
                Fill(keepIdKey);
            }
            catch (Exception ex)
            {
                TaskUi.Error(this, "load your tasks", ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// A task can sit in more than one folder, so it is counted once in each folder FoldersFor
        /// returns for it.
        /// </summary>
        private int CountIn(TaskFolder folder)
        {
            return _active.Count(t => TaskRules.FoldersFor(t, _user, _senderCopies).Contains(folder));
        }

        private void UpdateFolderCounts()
        {
            foreach (KeyValuePair<AccordionControlElement, TaskFolder> kv in _folders)
            {
                string caption = _folderCaptions[kv.Value];
                // Completed has no count, because its tasks are not in _active and are only read
                // when the folder opens.
                if (kv.Value == TaskFolder.Completed)
                {
                    kv.Key.Text = caption;
                    continue;
                }

                int n = CountIn(kv.Value);
                // With 3 matching tasks the item reads "New (3)"; with none it shows the bare
                // caption.
                kv.Key.Text = n > 0 ? caption + " (" + n + ")" : caption;
            }
        }

        /// <summary>Refills whichever view is showing.</summary>
        private void Fill(int? keepIdKey)
        {
            switch (_mode)
            {
                case ViewMode.Board:
                    FillBoard(keepIdKey);
                    break;
                case ViewMode.Calendar:
                    FillCalendar(keepIdKey);
                    break;
                default:
                    FillGrid(keepIdKey);
                    break;
            }
        }

        /// <summary>
        /// Must run before a fill, since Fill and FocusedItem choose their view from _mode. Find is
        /// turned off in Calendar because the scheduler has no find panel.
        /// </summary>
        private void ShowCentre(ViewMode mode)
        {
            _mode = mode;
            gridTasks.Visible = mode != ViewMode.Calendar;
            schedulerControl.Visible = mode == ViewMode.Calendar;
            // The MainView is swapped only when it differs, so reselecting a folder does not
            // rebuild a view that is already showing.
            if (mode == ViewMode.List && gridTasks.MainView != viewTasks)
            {
                gridTasks.MainView = viewTasks;
            }
            else if (mode == ViewMode.Board && gridTasks.MainView != tileBoard)
            {
                gridTasks.MainView = tileBoard;
            }

            bbiFind.Enabled = mode != ViewMode.Calendar;
        }

        // ------------------------------------------------------------- board

        private void FillBoard(int? keepIdKey)
        {
            // With no id asked for, the board keeps the card already previewed, so a plain refresh
            // does not move the focus.
            int? keep = keepIdKey ?? (_preview != null ? (int?)_preview.IdKey : null);
            DateTime today = DateTime.Today;
            List<TaskListItem> items = TaskViews.BoardRows(_active, _user, _senderCopies)
                                                .Select(r => new TaskListItem(r, _user, today))
                                                .ToList();
            gridTasks.DataSource = items;
            bsiCount.Caption = items.Count == 1 ? "1 open task" : items.Count + " open tasks";

            // LocateByValue gives int.MinValue when no card has that IdKey, as when the task left
            // the board. Focus then goes to the first card, or nowhere if the board is empty.
            int focused = keep.HasValue
                ? tileBoard.LocateByValue("IdKey", keep.Value)
                : int.MinValue;
            if (focused == int.MinValue && items.Count > 0)
            {
                focused = tileBoard.GetRowHandle(0);
            }

            if (focused != int.MinValue)
            {
                tileBoard.FocusedRowHandle = focused;
            }

            ShowPreview(FocusedItem()?.IdKey);
        }

        // ---------------------------------------------------------- calendar

        private void FillCalendar(int? keepIdKey)
        {
            // Only tasks that TaskViews.CalendarEntries returns appear, and the status text counts
            // just those. The appointments bind to them through the IdKey, Kind and CanMove custom
            // field mappings set in InitializeComponent.
            List<CalendarEntry> entries = TaskViews.CalendarEntries(_active, _user, DateTime.Today);
            schedulerDataStorage.Appointments.DataSource = entries;

            if (!_calendarShown)
            {
                _calendarShown = true;
                schedulerControl.Start = DateTime.Today;
            }

            bsiCount.Caption = entries.Count == 1
                ? "1 task with a target date"
                : entries.Count + " tasks with a target date";
            // The preview stays on the kept task only while it still has an entry; otherwise it
            // clears. The calendar shows no preview until an appointment is selected.
            int? focus = keepIdKey ?? (_preview != null ? (int?)_preview.IdKey : null);
            ShowPreview(focus.HasValue && entries.Any(x => x.IdKey == focus.Value) ? focus : null);
        }

        /// <summary>
        /// Clears _preview before filling, so the board focuses its first card rather than a task
        /// carried over from the list.
        /// </summary>
        private void SelectView(ViewMode mode)
        {
            accordionFolders.SelectElement(mode == ViewMode.Board ? aceBoard : aceCalendar);
            Text = "Melvinix Tasks - " + (mode == ViewMode.Board ? "Board" : "Calendar");
            _preview = null;
            ShowCentre(mode);
            Fill(null);
        }

        // ------------------------------------------------------------- grid

        private void FillGrid(int? keepIdKey)
        {
            int? keep = keepIdKey ?? (_preview != null ? (int?)_preview.IdKey : null);
            List<TaskRecord> rows;
            if (_folder == TaskFolder.Completed)
            {
                // Completed tasks come straight from the store, counted back from today. For
                // example, with today as the 200th day of a year, the window reaches back to day
                // 17.
                try
                {
                    rows = _store.GetCompletedTasks(_user, DateTime.Today - CompletedWindow);
                }
                catch (Exception ex)
                {
                    // A failed read is shown, as in Reload, and the folder opens empty.
                    TaskUi.Error(this, "load your completed tasks", ex);
                    rows = new List<TaskRecord>();
                }
            }
            else
            {
                // Every other folder filters the cached active list, with no trip to the store.
                rows = _active.Where(t => TaskRules.FoldersFor(t, _user, _senderCopies).Contains(_folder)).ToList();
            }

            DateTime today = DateTime.Today;
            List<TaskListItem> items = rows.Select(r => new TaskListItem(r, _user, today)).ToList();
            // The data source and column changes go in one update, so the view lays out only once.
            viewTasks.BeginUpdate();
            try
            {
                gridTasks.DataSource = items;
                // In Sent by me the From/To pair is hidden in part and With takes the caption
                // "To". Other folders show To and caption With as "With".
                colTo.Visible = _folder != TaskFolder.SentByMe;
                colWith.Caption = _folder == TaskFolder.SentByMe ? "To" : "With";
            }
            finally
            {
                viewTasks.EndUpdate();
            }

            bsiCount.Caption = items.Count == 1 ? "1 task" : items.Count + " tasks";
            if (_folder == TaskFolder.Completed)
            {
                bsiCount.Caption += " completed in the last 6 months";
            }

            // If the kept task is not in this folder, focus falls to the first data row. Because
            // the view is grouped, row 0 may be a group header.
            int focused = keep.HasValue
                ? viewTasks.LocateByValue("IdKey", keep.Value)
                : int.MinValue;
            if (focused == int.MinValue)
            {
                focused = FirstDataRow();
            }

            if (focused != int.MinValue)
            {
                viewTasks.FocusedRowHandle = focused;
                // MakeRowVisible scrolls the focused row into view after a refill, such as after a
                // reply to a task far down the list.
                viewTasks.MakeRowVisible(focused);
            }

            ShowPreview(FocusedItem()?.IdKey);
        }

        /// <summary>
        /// The folder must be one of the seven mapped in the constructor, or First throws.
        /// ShowCentre goes first so the grid is back on the list view before FillGrid reads and
        /// focuses it.
        /// </summary>
        private void SelectFolder(TaskFolder folder)
        {
            ShowCentre(ViewMode.List);
            _folder = folder;
            AccordionControlElement ace = _folders.First(p => p.Value == folder).Key;
            accordionFolders.SelectElement(ace);
            Text = "Melvinix Tasks - " + _folderCaptions[folder];
            _preview = null;
            FillGrid(null);
        }

        /// <summary>
        /// Walks the rows in display order and skips group rows, which are not data rows. It
        /// returns int.MinValue for an empty folder, and callers treat that as "focus nothing".
        /// </summary>
        private int FirstDataRow()
        {
            for (int i = 0; i < viewTasks.RowCount; i++)
            {
                int handle = viewTasks.GetVisibleRowHandle(i);
                if (viewTasks.IsDataRow(handle))
                {
                    return handle;
                }
            }

            return int.MinValue;
        }

        /// <summary>
        /// Reads the focused card or row of whichever grid view is active. In Calendar it is always
        /// null, because there the preview follows the selected appointment instead.
        /// </summary>
        private TaskListItem FocusedItem()
        {
            if (_mode == ViewMode.Board)
            {
                return tileBoard.IsDataRow(tileBoard.FocusedRowHandle)
                    ? tileBoard.GetRow(tileBoard.FocusedRowHandle) as TaskListItem
                    : null;
            }

            if (_mode == ViewMode.Calendar)
            {
                return null;
            }

            return viewTasks.IsDataRow(viewTasks.FocusedRowHandle)
                ? viewTasks.GetRow(viewTasks.FocusedRowHandle) as TaskListItem
                : null;
        }

        /// <summary>
        /// Always reads the task again from the store rather than using the list item, so the
        /// preview shows the latest thread and notes. A null id, or a task that no longer exists,
        /// resets the pane and turns off reply, Open and Complete.
        /// </summary>
        private void ShowPreview(int? idKey)
        {
            _preview = null;
            _previewCanManage = false;
            if (!idKey.HasValue)
            {
                lblPreviewSubject.Text = "Select a task";
                lblPreviewMeta.Text = "";
                memPreviewThread.Text = memPreviewNotes.Text = memPreviewPrivate.Text = "";
                previewAttachments.Clear();
                tpAttachments.Text = "Attachments";
                SetQuickReply(false, false);
                bbiOpen.Enabled = bbiComplete.Enabled = false;
                return;
            }

            try
            {
                TaskRecord task = _store.GetTask(idKey.Value);
                if (task == null)
                {
                    ShowPreview(null);
                    return;
                }

                _preview = task;
                lblPreviewSubject.Text = TaskWorkload.DisplaySubject(task);
                lblPreviewMeta.Text = PreviewMeta(task);
                memPreviewNotes.Text = task.Notes ?? "";
                memPreviewThread.Text = _store.GetThread(task);
                memPreviewPrivate.Text = task.PersonalNotes ?? "";
                // Self tasks have no private replies, so the tab is hidden for them.
                tpPrivate.PageVisible = !task.IsSelfTask;

                // For the sender, both reply rights come from managing the conversation, and a
                // private reply also needs someone other than the user on the task. For anyone
                // else, CanReplyToAll and CanReplyPrivately decide. The same split decides whether
                // attachments may be added.
                bool fromYou = TaskNames.Same(task.SenderName, _user);
                _previewCanManage = fromYou && TaskRules.CanManageConversation(
                    _store.GetConversation(task), _user);
                if (fromYou)
                {
                    SetQuickReply(_previewCanManage, _previewCanManage && !task.IsSelfTask);
                }
                else
                {
                    SetQuickReply(TaskRules.CanReplyToAll(task, _user), TaskRules.CanReplyPrivately(task, _user));
                }

                bbiOpen.Enabled = true;
                bbiComplete.Enabled = _previewCanManage;
                ShowPreviewAttachments(task, fromYou ? _previewCanManage : TaskRules.CanReplyToAll(task, _user));
            }
            catch (Exception ex)
            {
                TaskUi.Error(this, "show the task", ex);
            }
        }

        /// <summary>
        /// A failure here is only written to the trace, so a broken attachments source never stops
        /// the rest of the preview from showing.
        /// </summary>
        private void ShowPreviewAttachments(TaskRecord t, bool canAdd)
        {
            try
            {
                previewAttachments.ShowTask(t, _user, canAdd, _previewCanManage);
                tpAttachments.Text = previewAttachments.Count > 0
                    ? "Attachments (" + previewAttachments.Count + ")"
                    : "Attachments";
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("PriteMex attachments unavailable: " + ex.Message);
                tpAttachments.Text = "Attachments";
            }
        }

        /// <summary>
        /// Called when the attachments control reports a change. It rereads the conversation text
        /// and updates the tab count without reloading the whole list.
        /// </summary>
        private void previewAttachments_Changed(object sender, EventArgs e)
        {
            if (_preview == null)
            {
                return;
            }

            memPreviewThread.Text = _store.GetThread(_preview);
            tpAttachments.Text = previewAttachments.Count > 0
                ? "Attachments (" + previewAttachments.Count + ")"
                : "Attachments";
        }

        /// <summary>
        /// Builds the grey header under the subject. Line one reads as sender → recipients, with
        /// the sender left out of the recipients and RecName used when no one else remains; for
        /// example, sender X with recipients X and Y gives "X → Y". Next comes the document line,
        /// if any, then the dates, then the state.
        /// </summary>
        private string PreviewMeta(TaskRecord t)
        {
            var lines = new List<string>();
            lines.Add(TaskNames.Normalize(t.SenderName) + " \u2192 " +
                      string.Join(", ",
                          TaskRules.ParseRecipients(t.Recipients).Where(n => !TaskNames.Same(n, t.SenderName))
                                   .DefaultIfEmpty(TaskNames.Normalize(t.RecName))));
            if (t.DocumentText.Length > 0)
            {
                lines.Add(t.DocumentText + (string.IsNullOrWhiteSpace(t.Name) ? "" : " · " + t.Name));
            }

            // "g" and "d" format by the current culture, so the text follows the machine's date
            // settings.
            string date = "Created " + t.Created.ToString("g");
            if (t.TargetDate.HasValue)
            {
                date += " · target " + t.TargetDate.Value.ToString("d");
            }

            lines.Add(date);
            lines.Add(StateText(t));
            return string.Join("\r\n", lines);
        }

        /// <summary>
        /// The state is worked out for the current user, so one task reads "Your turn to reply" for
        /// one person and "Waiting on …" for another. Any state not listed falls to "Completed".
        /// </summary>
        private string StateText(TaskRecord t)
        {
            switch (TaskRules.StateFor(t, _user))
            {
                case TaskState.Unread:
                    return "New to you";
                case TaskState.MyTurn:
                    return "Your turn to reply";
                case TaskState.Waiting:
                    return "Waiting on " + TaskRules.OtherParty(t, _user);
                case TaskState.Info:
                    return "Info only, no reply needed";
                case TaskState.Closed:
                    return "Closed";
                default:
                    return "Completed";
            }
        }

        /// <summary>
        /// The reply box is editable when either kind of reply is allowed. When neither is, its
        /// text is cleared, so an unsent draft is not left sitting under a task that can't take it.
        /// </summary>
        private void SetQuickReply(bool replyAll, bool replyPrivately)
        {
            memQuickReply.Enabled = replyAll || replyPrivately;
            btnReplyAll.Enabled = replyAll;
            btnReplyPrivate.Enabled = replyPrivately;
            btnOpenTask.Enabled = _preview != null;
            if (!memQuickReply.Enabled)
            {
                memQuickReply.Text = "";
            }
        }

        /// <summary>
        /// Opens the task window without blocking, passing the values shown. The id is copied first
        /// so the close handler does not hold onto the record. The IsDisposed check skips the
        /// reload if this window was closed first.
        /// </summary>
        private void OpenTask(TaskRecord t)
        {
            var form = new frmTaskN { iAction = 2, iIdKey = t.IdKey };
            int id = t.IdKey;
            form.FormClosed += (s, a) =>
            {
                if (!IsDisposed)
                {
                    Reload(id);
                }
            };
            form.Show(this);
        }

        /// <summary>
        /// Replies to the previewed task. An empty or whitespace-only reply is refused with a
        /// warning.
        /// </summary>
        private void QuickReply(bool privately)
        {
            if (_preview == null)
            {
                return;
            }

            string text = (memQuickReply.Text ?? "").Trim();
            if (text.Length == 0)
            {
                TaskUi.Warn(this, "Write your reply first.");
                memQuickReply.Focus();
                return;
            }

            // The task is captured here because Reload, at the end, replaces _preview.
            TaskRecord t = _preview;
            try
            {
                if (privately)
                {
                    _store.ReplyPrivately(t, _user, text);
                }
                else
                {
                    _store.ReplyToAll(t, _user, text);
                }
            }
            catch (Exception ex)
            {
                // When sending fails, the method returns before the box is cleared, so the typed
                // text stays for another try.
                TaskUi.Error(this, "send your reply", ex);
                return;
            }

            // Only replies to everyone go into the customer notes. A failure there is reported on
            // its own, and the reply stays sent and the box is still cleared.
            if (!privately)
            {
                try
                {
                    CustomerNotesLog.Add(t, _user, text); // the reply is now on their notes
                }
                catch (Exception ex)
                {
                    TaskUi.Error(this, "add the reply to the customer's notes (the reply was sent)", ex);
                }
            }

            memQuickReply.Text = "";
            // The reload keeps this task focused, so the preview shows the conversation with the
            // new reply.
            Reload(t.IdKey);
        }

        // ------------------------------------------------------- event wiring

        private void accordionFolders_ElementClick(object sender, ElementClickEventArgs e)
        {
            if (_folders.TryGetValue(e.Element, out TaskFolder folder))
            {
                SelectFolder(folder);
            }
            else if (e.Element == aceBoard)
            {
                SelectView(ViewMode.Board);
            }
            else if (e.Element == aceCalendar)
            {
                SelectView(ViewMode.Calendar);
            }
        }

        /// <summary>
        /// The list and the board share gridTasks, so each focus handler acts only while its own
        /// view is the one showing.
        /// </summary>
        private void viewTasks_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (_mode == ViewMode.List)
            {
                ShowPreview(FocusedItem()?.IdKey);
            }
        }

        private void tileBoard_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (_mode == ViewMode.Board)
            {
                ShowPreview(FocusedItem()?.IdKey);
            }
        }

        /// <summary>
        /// This only fills an empty preview, for example when a click lands on the card that
        /// already has focus and no focus change fires. Once a task is previewed, focus changes
        /// drive the preview.
        /// </summary>
        private void tileBoard_ItemClick(object sender, TileViewItemClickEventArgs e)
        {
            if (_preview == null)
            {
                if (tileBoard.GetRow(e.Item.RowHandle) is TaskListItem item)
                {
                    ShowPreview(item.IdKey);
                }
            }
        }

        private void tileBoard_ItemDoubleClick(object sender, TileViewItemClickEventArgs e)
        {
            if (tileBoard.GetRow(e.Item.RowHandle) is TaskListItem item)
            {
                OpenTask(item.Record);
            }
        }

        /// <summary>
        /// The names "due" and "title" must match the element names in TileTemplate, or
        /// GetElementByName returns null and the colour is skipped.
        /// </summary>
        private void tileBoard_ItemCustomize(object sender, TileViewItemCustomizeEventArgs e)
        {
            if (!(tileBoard.GetRow(e.RowHandle) is TaskListItem item))
            {
                return;
            }

            if (item.IsOverdue)
            {
                TileViewItemElement due = e.Item.GetElementByName("due");
                if (due != null)
                {
                    due.Appearance.Normal.ForeColor = DXSkinColors.ForeColors.Critical;
                }
            }

            if (item.IsUnread)
            {
                TileViewItemElement title = e.Item.GetElementByName("title");
                if (title != null)
                {
                    title.Appearance.Normal.ForeColor = DXSkinColors.ForeColors.Information;
                }
            }
        }

        // ---------------------------- calendar: it opens the task, not a window

        private static int? AppointmentIdKey(Appointment apt)
        {
            // The IdKey mapped from the calendar entry; a missing or non-int value gives null,
            // which callers ignore.
            return apt?.CustomFields["IdKey"] is int idKey ? (int?)idKey : null;
        }

        private void schedulerControl_SelectionChanged(object sender, EventArgs e)
        {
            if (_mode != ViewMode.Calendar)
            {
                return;
            }

            int? idKey = AppointmentIdKey(schedulerControl.SelectedAppointments.Count > 0
                ? schedulerControl.SelectedAppointments[0] : null);
            // The same task is not read again when the selection fires without changing, which
            // keeps the preview and any draft reply as they are.
            if (idKey.HasValue && (_preview == null || _preview.IdKey != idKey.Value))
            {
                ShowPreview(idKey);
            }
        }

        private void schedulerControl_EditAppointmentFormShowing(object sender, AppointmentFormEventArgs e)
        {
            // BeginInvoke opens the task only after the scheduler has finished this event.
            e.Handled = true; // no scheduler edit form: the task itself opens instead
            int? id = AppointmentIdKey(e.Appointment);
            if (id.HasValue)
            {
                BeginInvoke(new Action(() =>
                {
                    TaskRecord t = _store.GetTask(id.Value);
                    if (t != null)
                    {
                        OpenTask(t);
                    }
                }));
            }
        }

        private void schedulerControl_PopupMenuShowing(object sender, DevExpress.XtraScheduler.PopupMenuShowingEventArgs e)
        {
            // The scheduler's context menu is turned off entirely, so appointments can't be
            // created or edited through it.
            e.Allow = false;
        }

        private void schedulerControl_AllowAppointmentDrag(object sender, AppointmentOperationEventArgs e)
        {
            // Only entries whose CanMove field holds true can be dragged; a missing field counts
            // as false.
            e.Allow = e.Appointment.CustomFields["CanMove"] is bool canMove && canMove;
        }

        private void schedulerControl_AppointmentDrop(object sender, AppointmentDragEventArgs e)
        {
            // Only the date counts, so a drop within the same day does nothing. Dragging from the
            // 10th to the 12th gives a newDate of the 12th, and MoveTargetDate runs once the drop
            // has finished.
            e.Allow = false; // the calendar always reflects what's saved; the dialog asks first
            int? id = AppointmentIdKey(e.SourceAppointment);
            DateTime newDate = e.EditedAppointment.Start.Date;
            if (id.HasValue && newDate != e.SourceAppointment.Start.Date)
            {
                BeginInvoke(new Action(() => MoveTargetDate(id.Value, newDate)));
            }
        }

        /// <summary>
        /// Checks run in order before anything is saved. A past date is refused, the task is read
        /// again and the user's right to manage it is checked against the store, and then the user
        /// confirms. After saving, the reload redraws the appointment on its new date.
        /// </summary>
        private void MoveTargetDate(int idKey, DateTime newDate)
        {
            if (!TaskViews.IsValidNewTargetDate(newDate, DateTime.Today))
            {
                TaskUi.Warn(this, "The target date can't be in the past.");
                return;
            }

            try
            {
                TaskRecord t = _store.GetTask(idKey);
                if (t == null || !TaskRules.CanManageConversation(_store.GetConversation(t), _user))
                {
                    TaskUi.Warn(this, "Only the person who sent this task can change its target date.");
                    return;
                }

                if (!TaskUi.Confirm(this, "Move the target date of \"" + TaskWorkload.DisplaySubject(t) + "\" to " +
                                    newDate.ToString("D") + "?\r\n\r\nEveryone on the task sees the new date, " +
                                    "and the change is noted in the conversation."))
                {
                    return;
                }

                _store.ChangeTargetDate(t, _user, newDate);
                Reload(idKey);
            }
            catch (Exception ex)
            {
                TaskUi.Error(this, "change the target date", ex);
            }
        }

        /// <summary>
        /// Colours each appointment from its Kind field. An entry with no Kind keeps the
        /// scheduler's default look, and any Kind not listed gets the Question colour. The text is
        /// white on every coloured kind.
        /// </summary>
        private void schedulerControl_AppointmentViewInfoCustomizing(object sender, AppointmentViewInfoCustomizingEventArgs e)
        {
            if (!(e.ViewInfo.Appointment.CustomFields["Kind"] is CalendarKind kind))
            {
                return;
            }

            Color color;
            switch (kind)
            {
                case CalendarKind.Overdue:
                    color = DXSkinColors.FillColors.Danger;
                    break;
                case CalendarKind.MyTurn:
                    color = DXSkinColors.FillColors.Warning;
                    break;
                case CalendarKind.Waiting:
                    color = DXSkinColors.FillColors.Primary;
                    break;
                default:
                    color = DXSkinColors.FillColors.Question;
                    break;
            }

            e.ViewInfo.Appearance.BackColor = color;
            e.ViewInfo.Appearance.ForeColor = Color.White;
        }

        // -------------------------------------------------------- grid events

        private void viewTasks_DoubleClick(object sender, EventArgs e)
        {
            // Opens the task only when the double click lands on a data row, not a group header or
            // empty space. It opens the previewed task, not the row under the cursor.
            var view = (GridView)sender;
            GridHitInfo hit = view.CalcHitInfo(view.GridControl.PointToClient(Control.MousePosition));
            if (hit.InRow && view.IsDataRow(hit.RowHandle) && _preview != null)
            {
                OpenTask(_preview);
            }
        }

        private void viewTasks_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (!(viewTasks.GetRow(e.RowHandle) is TaskListItem item))
            {
                return;
            }

            // Unread rows are bold in every cell; overdue marks only the Target cell in the
            // critical colour.
            if (item.IsUnread)
            {
                e.Appearance.FontStyleDelta = FontStyle.Bold;
            }

            if (item.IsOverdue && e.Column == colTargetDate)
            {
                e.Appearance.ForeColor = DXSkinColors.ForeColors.Critical;
            }
        }

        // ------------------------------------------------------ toolbar events

        private void bbiNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            var form = new frmTaskN { iAction = 1 };
            form.FormClosed += (s, a) =>
            {
                if (!IsDisposed)
                {
                    Reload(null);
                }
            };
            form.Show(this);
        }

        private void bbiOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_preview != null)
            {
                OpenTask(_preview);
            }
        }

        private void btnOpenTask_Click(object sender, EventArgs e)
        {
            if (_preview != null)
            {
                OpenTask(_preview);
            }
        }

        /// <summary>
        /// Works only when the preview allows managing the task, the same rule that enables the
        /// button. After completion the task drops out of the active list, so the reload does not
        /// try to keep it focused.
        /// </summary>
        private void bbiComplete_ItemClick(object sender, ItemClickEventArgs e)
        {
            TaskRecord t = _preview;
            if (t == null || !_previewCanManage)
            {
                return;
            }

            if (!TaskUi.Confirm(this, "Complete \"" + t.Subject + "\" for everyone on it?"))
            {
                return;
            }

            try
            {
                _store.Complete(t, _user, null);
                Reload(null);
            }
            catch (Exception ex)
            {
                TaskUi.Error(this, "complete the task", ex);
            }
        }

        private void bbiRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            Reload(null);
        }

        /// <summary>
        /// Toggles the find panel on whichever grid view is showing, the list or the board.
        /// </summary>
        private void bbiFind_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!(gridTasks.MainView is ColumnView view) || _mode == ViewMode.Calendar)
            {
                return;
            }

            if (view.IsFindPanelVisible)
            {
                view.HideFindPanel();
            }
            else
            {
                view.ShowFindPanel();
            }
        }

        /// <summary>
        /// Prints the month calendar in Calendar mode and the grid's current view otherwise.
        /// </summary>
        private void bbiPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_mode == ViewMode.Calendar)
            {
                schedulerControl.ShowPrintPreview();
            }
            else
            {
                gridTasks.ShowRibbonPrintPreview();
            }
        }

        private void bbiTemplates_ItemClick(object sender, ItemClickEventArgs e)
        {
            var form = new frmTaskTemplates();
            form.FormClosed += (s, a) =>
            {
                if (!IsDisposed)
                {
                    Reload(null);
                }
            };
            form.Show(this);
        }

        /// <summary>
        /// The dashboard opens without blocking, and its closing triggers no reload.
        /// </summary>
        private void bbiDashboard_ItemClick(object sender, ItemClickEventArgs e)
        {
            new frmTaskDashboard().Show(this);
        }

        private void btnReplyAll_Click(object sender, EventArgs e)
        {
            QuickReply(false);
        }

        private void btnReplyPrivate_Click(object sender, EventArgs e)
        {
            QuickReply(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires every control. Some values here are read by name elsewhere: the tile
        /// element names "title" and "due" by tileBoard_ItemCustomize; the appointment fields
        /// IdKey, Kind and CanMove by the scheduler handlers; and the kanban group values, which
        /// must equal the BoardColumn text of the board rows for cards to land in a column.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TileViewItemElement tileTitle = new TileViewItemElement();
            TileViewItemElement tileWith = new TileViewItemElement();
            TileViewItemElement tileDocument = new TileViewItemElement();
            TileViewItemElement tileDue = new TileViewItemElement();
            KanbanGroup kanbanNew = new KanbanGroup();
            KanbanGroup kanbanMyTurn = new KanbanGroup();
            KanbanGroup kanbanWaiting = new KanbanGroup();
            KanbanGroup kanbanInfo = new KanbanGroup();
            ribbonControl = new RibbonControl();
            bbiNew = new BarButtonItem();
            bbiOpen = new BarButtonItem();
            bbiComplete = new BarButtonItem();
            bbiRefresh = new BarButtonItem();
            bbiFind = new BarButtonItem();
            bbiPrint = new BarButtonItem();
            bbiDashboard = new BarButtonItem();
            bbiTemplates = new BarButtonItem();
            bsiUser = new BarStaticItem();
            bsiCount = new BarStaticItem();
            ribbonPageTasks = new RibbonPage();
            rpgTask = new RibbonPageGroup();
            rpgView = new RibbonPageGroup();
            rpgTeam = new RibbonPageGroup();
            ribbonStatusBar = new RibbonStatusBar();
            accordionFolders = new AccordionControl();
            aceFolders = new AccordionControlElement();
            aceNew = new AccordionControlElement();
            aceMyTurn = new AccordionControlElement();
            aceWaiting = new AccordionControlElement();
            aceInfo = new AccordionControlElement();
            aceSentByMe = new AccordionControlElement();
            aceClosed = new AccordionControlElement();
            aceCompleted = new AccordionControlElement();
            aceViews = new AccordionControlElement();
            aceBoard = new AccordionControlElement();
            aceCalendar = new AccordionControlElement();
            splitMain = new SplitContainerControl();
            gridTasks = new GridControl();
            viewTasks = new GridView();
            colState = new GridColumn();
            riState = new RepositoryItemImageComboBox();
            svgStateIcons = new SvgImageCollection(components);
            colWith = new GridColumn();
            colFrom = new GridColumn();
            colTo = new GridColumn();
            colSubject = new GridColumn();
            colDocument = new GridColumn();
            colCustomer = new GridColumn();
            colTaskCode = new GridColumn();
            colTargetDate = new GridColumn();
            colReplyDate = new GridColumn();
            colCreated = new GridColumn();
            tileBoard = new TileView();
            colBoardTitle = new TileViewColumn();
            colBoardWith = new TileViewColumn();
            colBoardDue = new TileViewColumn();
            colBoardDocument = new TileViewColumn();
            colBoardColumn = new TileViewColumn();
            colBoardIdKey = new TileViewColumn();
            schedulerControl = new SchedulerControl();
            schedulerDataStorage = new SchedulerDataStorage(components);
            pnlPreview = new PanelControl();
            tabPreview = new DevExpress.XtraTab.XtraTabControl();
            tpThread = new DevExpress.XtraTab.XtraTabPage();
            memPreviewThread = new MemoEdit();
            tpNotes = new DevExpress.XtraTab.XtraTabPage();
            memPreviewNotes = new MemoEdit();
            tpPrivate = new DevExpress.XtraTab.XtraTabPage();
            tpAttachments = new DevExpress.XtraTab.XtraTabPage();
            previewAttachments = new ctrlTaskAttachments();
            memPreviewPrivate = new MemoEdit();
            pnlQuickReply = new PanelControl();
            memQuickReply = new MemoEdit();
            pnlReplyButtons = new PanelControl();
            btnOpenTask = new SimpleButton();
            btnReplyPrivate = new SimpleButton();
            btnReplyAll = new SimpleButton();
            lblPreviewMeta = new LabelControl();
            lblPreviewSubject = new LabelControl();
            ((ISupportInitialize)ribbonControl).BeginInit();
            ((ISupportInitialize)accordionFolders).BeginInit();
            ((ISupportInitialize)splitMain).BeginInit();
            ((ISupportInitialize)splitMain.Panel1).BeginInit();
            splitMain.Panel1.SuspendLayout();
            ((ISupportInitialize)splitMain.Panel2).BeginInit();
            splitMain.Panel2.SuspendLayout();
            splitMain.SuspendLayout();
            ((ISupportInitialize)gridTasks).BeginInit();
            ((ISupportInitialize)viewTasks).BeginInit();
            ((ISupportInitialize)tileBoard).BeginInit();
            ((ISupportInitialize)schedulerControl).BeginInit();
            ((ISupportInitialize)schedulerDataStorage).BeginInit();
            ((ISupportInitialize)riState).BeginInit();
            ((ISupportInitialize)svgStateIcons).BeginInit();
            ((ISupportInitialize)pnlPreview).BeginInit();
            pnlPreview.SuspendLayout();
            ((ISupportInitialize)tabPreview).BeginInit();
            tabPreview.SuspendLayout();
            tpThread.SuspendLayout();
            ((ISupportInitialize)memPreviewThread.Properties).BeginInit();
            tpNotes.SuspendLayout();
            ((ISupportInitialize)memPreviewNotes.Properties).BeginInit();
            tpPrivate.SuspendLayout();
            tpAttachments.SuspendLayout();
            ((ISupportInitialize)memPreviewPrivate.Properties).BeginInit();
            ((ISupportInitialize)pnlQuickReply).BeginInit();
            pnlQuickReply.SuspendLayout();
            ((ISupportInitialize)memQuickReply.Properties).BeginInit();
            ((ISupportInitialize)pnlReplyButtons).BeginInit();
            pnlReplyButtons.SuspendLayout();
            SuspendLayout();
            //
            // ribbonControl
            //
            ribbonControl.ExpandCollapseItem.Id = 0;
            ribbonControl.Items.AddRange(new BarItem[]
            {
                ribbonControl.ExpandCollapseItem, bbiNew, bbiOpen, bbiComplete, bbiRefresh, bbiFind, bbiPrint,
                bsiUser, bsiCount, bbiDashboard, bbiTemplates
            });
            ribbonControl.Location = new Point(0, 0);
            ribbonControl.MaxItemId = 11;
            ribbonControl.Name = "ribbonControl";
            ribbonControl.Pages.AddRange(new RibbonPage[] { ribbonPageTasks });
            ribbonControl.RibbonStyle = RibbonControlStyle.Office365;
            ribbonControl.ShowApplicationButton = DefaultBoolean.False;
            ribbonControl.ShowPageHeadersMode = ShowPageHeadersMode.Show;
            ribbonControl.ShowToolbarCustomizeItem = false;
            ribbonControl.Size = new Size(1200, 126);
            ribbonControl.StatusBar = ribbonStatusBar;
            ribbonControl.Toolbar.ShowCustomizeItem = false;
            ribbonControl.ToolbarLocation = RibbonQuickAccessToolbarLocation.Hidden;
            //
            // bbiNew
            //
            bbiNew.Caption = "New task";
            bbiNew.Id = 1;
            bbiNew.Name = "bbiNew";
            bbiNew.ItemClick += bbiNew_ItemClick;
            //
            // bbiOpen
            //
            bbiOpen.Caption = "Open";
            bbiOpen.Id = 2;
            bbiOpen.Name = "bbiOpen";
            bbiOpen.ItemClick += bbiOpen_ItemClick;
            //
            // bbiComplete
            //
            bbiComplete.Caption = "Complete";
            bbiComplete.Id = 3;
            bbiComplete.Name = "bbiComplete";
            bbiComplete.ItemClick += bbiComplete_ItemClick;
            //
            // bbiRefresh
            //
            bbiRefresh.Caption = "Refresh";
            bbiRefresh.Id = 4;
            bbiRefresh.Name = "bbiRefresh";
            bbiRefresh.ItemShortcut = new BarShortcut(Keys.F5);
            bbiRefresh.ItemClick += bbiRefresh_ItemClick;
            //
            // bbiFind
            //
            bbiFind.Caption = "Find";
            bbiFind.Id = 5;
            bbiFind.Name = "bbiFind";
            bbiFind.ItemShortcut = new BarShortcut(Keys.Control | Keys.F);
            bbiFind.ItemClick += bbiFind_ItemClick;
            //
            // bbiPrint
            //
            bbiPrint.Caption = "Print list";
            bbiPrint.Id = 6;
            bbiPrint.Name = "bbiPrint";
            bbiPrint.ItemClick += bbiPrint_ItemClick;
            //
            // bbiTemplates
            //
            bbiTemplates.Caption = "Templates";
            bbiTemplates.Id = 10;
            bbiTemplates.Name = "bbiTemplates";
            bbiTemplates.ItemClick += bbiTemplates_ItemClick;
            //
            // bbiDashboard
            //
            bbiDashboard.Caption = "Team workload";
            bbiDashboard.Id = 9;
            bbiDashboard.Name = "bbiDashboard";
            bbiDashboard.ItemClick += bbiDashboard_ItemClick;
            //
            // bsiUser
            //
            bsiUser.Caption = "User";
            bsiUser.Id = 7;
            bsiUser.Name = "bsiUser";
            //
            // bsiCount
            //
            bsiCount.Caption = "0 tasks";
            bsiCount.Id = 8;
            bsiCount.Name = "bsiCount";
            //
            // ribbonPageTasks
            //
            ribbonPageTasks.Groups.AddRange(new RibbonPageGroup[] { rpgTask, rpgView, rpgTeam });
            ribbonPageTasks.Name = "ribbonPageTasks";
            ribbonPageTasks.Text = "Tasks";
            //
            // rpgTask
            //
            rpgTask.ItemLinks.Add(bbiNew);
            rpgTask.ItemLinks.Add(bbiOpen);
            rpgTask.ItemLinks.Add(bbiComplete);
            rpgTask.ItemLinks.Add(bbiTemplates);
            rpgTask.Name = "rpgTask";
            rpgTask.Text = "Task";
            //
            // rpgView
            //
            rpgView.ItemLinks.Add(bbiRefresh);
            rpgView.ItemLinks.Add(bbiFind);
            rpgView.ItemLinks.Add(bbiPrint);
            rpgView.Name = "rpgView";
            rpgView.Text = "View";
            //
            // rpgTeam
            //
            rpgTeam.ItemLinks.Add(bbiDashboard);
            rpgTeam.Name = "rpgTeam";
            rpgTeam.Text = "Team";
            rpgTeam.Visible = false;
            //
            // ribbonStatusBar
            //
            ribbonStatusBar.ItemLinks.Add(bsiUser);
            ribbonStatusBar.ItemLinks.Add(bsiCount);
            ribbonStatusBar.Location = new Point(0, 726);
            ribbonStatusBar.Name = "ribbonStatusBar";
            ribbonStatusBar.Ribbon = ribbonControl;
            ribbonStatusBar.Size = new Size(1200, 24);
            //
            // accordionFolders
            //
            accordionFolders.Dock = DockStyle.Left;
            accordionFolders.Elements.AddRange(new AccordionControlElement[] { aceFolders, aceViews });
            accordionFolders.Location = new Point(0, 126);
            accordionFolders.Name = "accordionFolders";
            accordionFolders.ScrollBarMode = ScrollBarMode.Touch;
            accordionFolders.Size = new Size(210, 600);
            accordionFolders.TabIndex = 0;
            accordionFolders.ElementClick += accordionFolders_ElementClick;
            //
            // aceFolders
            //
            aceFolders.Elements.AddRange(new AccordionControlElement[]
            {
                aceNew, aceMyTurn, aceWaiting, aceInfo, aceSentByMe, aceClosed, aceCompleted
            });
            aceFolders.Expanded = true;
            aceFolders.Name = "aceFolders";
            aceFolders.Text = "Your tasks";
            //
            // aceNew
            //
            aceNew.Name = "aceNew";
            aceNew.Style = ElementStyle.Item;
            aceNew.Text = "New";
            //
            // aceMyTurn
            //
            aceMyTurn.Name = "aceMyTurn";
            aceMyTurn.Style = ElementStyle.Item;
            aceMyTurn.Text = "My turn";
            //
            // aceWaiting
            //
            aceWaiting.Name = "aceWaiting";
            aceWaiting.Style = ElementStyle.Item;
            aceWaiting.Text = "Waiting on others";
            //
            // aceInfo
            //
            aceInfo.Name = "aceInfo";
            aceInfo.Style = ElementStyle.Item;
            aceInfo.Text = "Info";
            //
            // aceSentByMe
            //
            aceSentByMe.Name = "aceSentByMe";
            aceSentByMe.Style = ElementStyle.Item;
            aceSentByMe.Text = "Sent by me";
            //
            // aceClosed
            //
            aceClosed.Name = "aceClosed";
            aceClosed.Style = ElementStyle.Item;
            aceClosed.Text = "Closed";
            //
            // aceCompleted
            //
            aceCompleted.Name = "aceCompleted";
            aceCompleted.Style = ElementStyle.Item;
            aceCompleted.Text = "Completed";
            //
            // aceViews
            //
            aceViews.Elements.AddRange(new AccordionControlElement[] { aceBoard, aceCalendar });
            aceViews.Expanded = true;
            aceViews.Name = "aceViews";
            aceViews.Text = "Views";
            //
            // aceBoard
            //
            aceBoard.Hint = "All your open tasks as cards, by whose turn it is";
            aceBoard.Name = "aceBoard";
            aceBoard.Style = ElementStyle.Item;
            aceBoard.Text = "Board";
            //
            // aceCalendar
            //
            aceCalendar.Hint = "Your open tasks on their target dates. Drag a task you sent to move its target date.";
            aceCalendar.Name = "aceCalendar";
            aceCalendar.Style = ElementStyle.Item;
            aceCalendar.Text = "Calendar";
            //
            // splitMain
            //
            splitMain.Dock = DockStyle.Fill;
            splitMain.FixedPanel = SplitFixedPanel.Panel2;
            splitMain.Location = new Point(210, 126);
            splitMain.Name = "splitMain";
            splitMain.Panel1.Controls.Add(gridTasks);
            splitMain.Panel1.Controls.Add(schedulerControl);
            splitMain.Panel1.Text = "Panel1";
            splitMain.Panel2.Controls.Add(pnlPreview);
            splitMain.Panel2.Text = "Panel2";
            splitMain.Size = new Size(990, 600);
            splitMain.SplitterPosition = 380;
            splitMain.TabIndex = 1;
            //
            // gridTasks
            //
            gridTasks.Dock = DockStyle.Fill;
            gridTasks.Location = new Point(0, 0);
            gridTasks.MainView = viewTasks;
            gridTasks.MenuManager = ribbonControl;
            gridTasks.Name = "gridTasks";
            gridTasks.RepositoryItems.AddRange(new RepositoryItem[] { riState });
            gridTasks.Size = new Size(600, 600);
            gridTasks.TabIndex = 0;
            gridTasks.ViewCollection.AddRange(new BaseView[] { viewTasks, tileBoard });
            //
            // tileBoard
            //
            tileBoard.Columns.AddRange(new GridColumn[]
            {
                colBoardTitle, colBoardWith, colBoardDue, colBoardDocument, colBoardColumn, colBoardIdKey
            });
            tileBoard.ColumnSet.GroupColumn = colBoardColumn;
            tileBoard.GridControl = gridTasks;
            tileBoard.Name = "tileBoard";
            tileBoard.OptionsBehavior.Editable = false;
            kanbanNew.Caption = "New";
            kanbanNew.GroupValue = "New";
            kanbanNew.Name = "kanbanNew";
            kanbanMyTurn.Caption = "My turn";
            kanbanMyTurn.GroupValue = "My turn";
            kanbanMyTurn.Name = "kanbanMyTurn";
            kanbanWaiting.Caption = "Waiting on others";
            kanbanWaiting.GroupValue = "Waiting on others";
            kanbanWaiting.Name = "kanbanWaiting";
            kanbanInfo.Caption = "Info";
            kanbanInfo.GroupValue = "Info";
            kanbanInfo.Name = "kanbanInfo";
            tileBoard.OptionsKanban.Groups.Add(kanbanNew);
            tileBoard.OptionsKanban.Groups.Add(kanbanMyTurn);
            tileBoard.OptionsKanban.Groups.Add(kanbanWaiting);
            tileBoard.OptionsKanban.Groups.Add(kanbanInfo);
            tileBoard.OptionsTiles.GroupTextPadding = new Padding(8, 8, 8, 8);
            tileBoard.OptionsTiles.IndentBetweenItems = 8;
            tileBoard.OptionsTiles.ItemPadding = new Padding(10, 8, 10, 8);
            tileBoard.OptionsTiles.ItemSize = new Size(230, 92);
            tileBoard.OptionsTiles.LayoutMode = TileViewLayoutMode.Kanban;
            tileBoard.OptionsTiles.Orientation = System.Windows.Forms.Orientation.Horizontal;
            tileBoard.OptionsTiles.Padding = new Padding(8, 8, 8, 8);
            tileBoard.OptionsTiles.RowCount = 0;
            tileBoard.SortInfo.AddRange(new GridColumnSortInfo[]
            {
                new GridColumnSortInfo(colBoardDue, DevExpress.Data.ColumnSortOrder.Ascending)
            });
            tileTitle.Appearance.Normal.FontStyleDelta = FontStyle.Bold;
            tileTitle.Appearance.Normal.Options.UseFont = true;
            tileTitle.Column = colBoardTitle;
            tileTitle.MaxLineCount = 2;
            tileTitle.Name = "title";
            tileTitle.Text = "colBoardTitle";
            tileTitle.TextAlignment = TileItemContentAlignment.TopLeft;
            tileWith.Appearance.Normal.ForeColor = SystemColors.GrayText;
            tileWith.Appearance.Normal.Options.UseForeColor = true;
            tileWith.Column = colBoardWith;
            tileWith.Name = "with";
            tileWith.Text = "colBoardWith";
            tileWith.TextAlignment = TileItemContentAlignment.BottomLeft;
            tileWith.TextLocation = new Point(0, -18);
            tileDocument.Appearance.Normal.ForeColor = SystemColors.GrayText;
            tileDocument.Appearance.Normal.Options.UseForeColor = true;
            tileDocument.Column = colBoardDocument;
            tileDocument.Name = "document";
            tileDocument.Text = "colBoardDocument";
            tileDocument.TextAlignment = TileItemContentAlignment.BottomLeft;
            tileDue.Column = colBoardDue;
            tileDue.Name = "due";
            tileDue.Text = "colBoardDue";
            tileDue.TextAlignment = TileItemContentAlignment.BottomRight;
            tileBoard.TileTemplate.Add(tileTitle);
            tileBoard.TileTemplate.Add(tileWith);
            tileBoard.TileTemplate.Add(tileDocument);
            tileBoard.TileTemplate.Add(tileDue);
            tileBoard.ItemClick += tileBoard_ItemClick;
            tileBoard.ItemDoubleClick += tileBoard_ItemDoubleClick;
            tileBoard.ItemCustomize += tileBoard_ItemCustomize;
            tileBoard.FocusedRowChanged += tileBoard_FocusedRowChanged;
            //
            // colBoardTitle
            //
            colBoardTitle.FieldName = "Title";
            colBoardTitle.Name = "colBoardTitle";
            colBoardTitle.Visible = true;
            colBoardTitle.VisibleIndex = 0;
            //
            // colBoardWith
            //
            colBoardWith.FieldName = "WithText";
            colBoardWith.Name = "colBoardWith";
            colBoardWith.Visible = true;
            colBoardWith.VisibleIndex = 1;
            //
            // colBoardDue
            //
            colBoardDue.DisplayFormat.FormatString = "due {0:d}";
            colBoardDue.DisplayFormat.FormatType = FormatType.DateTime;
            colBoardDue.FieldName = "TargetDate";
            colBoardDue.Name = "colBoardDue";
            colBoardDue.Visible = true;
            colBoardDue.VisibleIndex = 2;
            //
            // colBoardDocument
            //
            colBoardDocument.FieldName = "CardDetail";
            colBoardDocument.Name = "colBoardDocument";
            colBoardDocument.Visible = true;
            colBoardDocument.VisibleIndex = 3;
            //
            // colBoardColumn
            //
            colBoardColumn.FieldName = "BoardColumn";
            colBoardColumn.Name = "colBoardColumn";
            colBoardColumn.Visible = true;
            colBoardColumn.VisibleIndex = 4;
            //
            // colBoardIdKey
            //
            colBoardIdKey.FieldName = "IdKey";
            colBoardIdKey.Name = "colBoardIdKey";
            //
            // schedulerControl
            //
            schedulerControl.ActiveViewType = SchedulerViewType.Month;
            schedulerControl.DataStorage = schedulerDataStorage;
            schedulerControl.DateNavigationBar.ShowViewSelectorButton = false;
            schedulerControl.DateNavigationBar.Visible = true;
            schedulerControl.Dock = DockStyle.Fill;
            schedulerControl.Location = new Point(0, 0);
            schedulerControl.MenuManager = ribbonControl;
            schedulerControl.Name = "schedulerControl";
            schedulerControl.OptionsCustomization.AllowAppointmentConflicts = AppointmentConflictsMode.Allowed;
            schedulerControl.OptionsCustomization.AllowAppointmentCopy = UsedAppointmentType.None;
            schedulerControl.OptionsCustomization.AllowAppointmentCreate = UsedAppointmentType.None;
            schedulerControl.OptionsCustomization.AllowAppointmentDelete = UsedAppointmentType.None;
            schedulerControl.OptionsCustomization.AllowAppointmentMultiSelect = false;
            schedulerControl.OptionsCustomization.AllowAppointmentResize = UsedAppointmentType.None;
            schedulerControl.OptionsCustomization.AllowInplaceEditor = UsedAppointmentType.None;
            schedulerControl.Size = new Size(600, 600);
            schedulerControl.Start = new DateTime(2026, 11, 1, 0, 0, 0, 0);
            schedulerControl.TabIndex = 1;
            schedulerControl.Visible = false;
            schedulerControl.AllowAppointmentDrag += schedulerControl_AllowAppointmentDrag;
            schedulerControl.AppointmentDrop += schedulerControl_AppointmentDrop;
            schedulerControl.AppointmentViewInfoCustomizing += schedulerControl_AppointmentViewInfoCustomizing;
            schedulerControl.PopupMenuShowing += schedulerControl_PopupMenuShowing;
            schedulerControl.EditAppointmentFormShowing += schedulerControl_EditAppointmentFormShowing;
            schedulerControl.SelectionChanged += schedulerControl_SelectionChanged;
            //
            // schedulerDataStorage
            //
            schedulerDataStorage.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("IdKey", "IdKey"));
            schedulerDataStorage.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("Kind", "Kind"));
            schedulerDataStorage.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("CanMove", "CanMove"));
            schedulerDataStorage.Appointments.Mappings.AllDay = "AllDay";
            schedulerDataStorage.Appointments.Mappings.Description = "Description";
            schedulerDataStorage.Appointments.Mappings.End = "End";
            schedulerDataStorage.Appointments.Mappings.Start = "Start";
            schedulerDataStorage.Appointments.Mappings.Subject = "Subject";
            //
            // viewTasks
            //
            viewTasks.Columns.AddRange(new GridColumn[]
            {
                colState, colWith, colFrom, colTo, colSubject, colDocument, colCustomer, colTaskCode,
                colTargetDate, colReplyDate, colCreated
            });
            viewTasks.GridControl = gridTasks;
            viewTasks.GroupCount = 1;
            viewTasks.Name = "viewTasks";
            viewTasks.OptionsBehavior.AutoExpandAllGroups = true;
            viewTasks.OptionsBehavior.Editable = false;
            viewTasks.OptionsBehavior.ReadOnly = true;
            viewTasks.OptionsSelection.EnableAppearanceFocusedCell = false;
            viewTasks.OptionsView.ShowIndicator = false;
            viewTasks.SortInfo.AddRange(new GridColumnSortInfo[]
            {
                new GridColumnSortInfo(colWith, DevExpress.Data.ColumnSortOrder.Ascending),
                new GridColumnSortInfo(colCreated, DevExpress.Data.ColumnSortOrder.Descending)
            });
            viewTasks.RowCellStyle += viewTasks_RowCellStyle;
            viewTasks.FocusedRowChanged += viewTasks_FocusedRowChanged;
            viewTasks.DoubleClick += viewTasks_DoubleClick;
            //
            // colState
            //
            colState.Caption = " ";
            colState.ColumnEdit = riState;
            colState.FieldName = "State";
            colState.Name = "colState";
            colState.OptionsColumn.AllowSize = false;
            colState.OptionsColumn.FixedWidth = true;
            colState.OptionsColumn.ShowCaption = false;
            colState.Visible = true;
            colState.VisibleIndex = 0;
            colState.Width = 30;
            //
            // riState
            //
            riState.AutoHeight = false;
            riState.GlyphAlignment = HorzAlignment.Center;
            riState.Items.AddRange(new ImageComboBoxItem[]
            {
                new ImageComboBoxItem("New", 0, 0),
                new ImageComboBoxItem("My turn", 1, 1),
                new ImageComboBoxItem("Waiting on others", 2, 2),
                new ImageComboBoxItem("Info", 3, 3),
                new ImageComboBoxItem("Closed", 4, 4),
                new ImageComboBoxItem("Completed", 5, 5)
            });
            riState.Name = "riState";
            riState.SmallImages = svgStateIcons;
            //
            // svgStateIcons
            //
            svgStateIcons.ImageSize = new Size(16, 16);
            //
            // colWith
            //
            colWith.Caption = "With";
            colWith.FieldName = "With";
            colWith.Name = "colWith";
            colWith.Visible = true;
            colWith.VisibleIndex = 1;
            colWith.Width = 90;
            //
            // colFrom
            //
            colFrom.Caption = "From";
            colFrom.FieldName = "From";
            colFrom.Name = "colFrom";
            colFrom.Visible = true;
            colFrom.VisibleIndex = 1;
            colFrom.Width = 80;
            //
            // colTo
            //
            colTo.Caption = "To";
            colTo.FieldName = "To";
            colTo.Name = "colTo";
            colTo.Visible = true;
            colTo.VisibleIndex = 2;
            colTo.Width = 80;
            //
            // colSubject
            //
            colSubject.Caption = "Subject";
            colSubject.FieldName = "Subject";
            colSubject.Name = "colSubject";
            colSubject.Visible = true;
            colSubject.VisibleIndex = 3;
            colSubject.Width = 200;
            //
            // colDocument
            //
            colDocument.Caption = "Document";
            colDocument.FieldName = "Document";
            colDocument.Name = "colDocument";
            colDocument.Visible = true;
            colDocument.VisibleIndex = 4;
            colDocument.Width = 110;
            //
            // colCustomer
            //
            colCustomer.Caption = "Customer / supplier";
            colCustomer.FieldName = "Customer";
            colCustomer.Name = "colCustomer";
            colCustomer.Visible = true;
            colCustomer.VisibleIndex = 5;
            colCustomer.Width = 120;
            //
            // colTaskCode
            //
            colTaskCode.Caption = "Task";
            colTaskCode.FieldName = "TaskCode";
            colTaskCode.Name = "colTaskCode";
            colTaskCode.Visible = true;
            colTaskCode.VisibleIndex = 6;
            colTaskCode.Width = 80;
            //
            // colTargetDate
            //
            colTargetDate.Caption = "Target";
            colTargetDate.DisplayFormat.FormatString = "d";
            colTargetDate.DisplayFormat.FormatType = FormatType.DateTime;
            colTargetDate.FieldName = "TargetDate";
            colTargetDate.Name = "colTargetDate";
            colTargetDate.Visible = true;
            colTargetDate.VisibleIndex = 7;
            colTargetDate.Width = 75;
            //
            // colReplyDate
            //
            colReplyDate.Caption = "Last reply";
            colReplyDate.DisplayFormat.FormatString = "g";
            colReplyDate.DisplayFormat.FormatType = FormatType.DateTime;
            colReplyDate.FieldName = "ReplyDate";
            colReplyDate.Name = "colReplyDate";
            colReplyDate.Visible = true;
            colReplyDate.VisibleIndex = 8;
            colReplyDate.Width = 100;
            //
            // colCreated
            //
            colCreated.Caption = "Created";
            colCreated.DisplayFormat.FormatString = "g";
            colCreated.DisplayFormat.FormatType = FormatType.DateTime;
            colCreated.FieldName = "Created";
            colCreated.Name = "colCreated";
            colCreated.Visible = true;
            colCreated.VisibleIndex = 9;
            colCreated.Width = 100;
            //
            // pnlPreview
            //
            pnlPreview.BorderStyle = BorderStyles.NoBorder;
            pnlPreview.Controls.Add(tabPreview);
            pnlPreview.Controls.Add(pnlQuickReply);
            pnlPreview.Controls.Add(lblPreviewMeta);
            pnlPreview.Controls.Add(lblPreviewSubject);
            pnlPreview.Dock = DockStyle.Fill;
            pnlPreview.Location = new Point(0, 0);
            pnlPreview.Name = "pnlPreview";
            pnlPreview.Padding = new Padding(6);
            pnlPreview.Size = new Size(380, 600);
            pnlPreview.TabIndex = 0;
            //
            // tabPreview
            //
            tabPreview.Dock = DockStyle.Fill;
            tabPreview.Location = new Point(6, 58);
            tabPreview.Name = "tabPreview";
            tabPreview.SelectedTabPage = tpThread;
            tabPreview.Size = new Size(368, 406);
            tabPreview.TabIndex = 2;
            tabPreview.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { tpThread, tpNotes, tpPrivate, tpAttachments });
            //
            // tpThread
            //
            tpThread.Controls.Add(memPreviewThread);
            tpThread.Name = "tpThread";
            tpThread.Size = new Size(366, 381);
            tpThread.Text = "Conversation";
            //
            // memPreviewThread
            //
            memPreviewThread.Dock = DockStyle.Fill;
            memPreviewThread.Location = new Point(0, 0);
            memPreviewThread.Name = "memPreviewThread";
            memPreviewThread.Properties.ReadOnly = true;
            memPreviewThread.Size = new Size(366, 381);
            memPreviewThread.TabIndex = 0;
            //
            // tpNotes
            //
            tpNotes.Controls.Add(memPreviewNotes);
            tpNotes.Name = "tpNotes";
            tpNotes.Size = new Size(366, 381);
            tpNotes.Text = "Task notes";
            //
            // memPreviewNotes
            //
            memPreviewNotes.Dock = DockStyle.Fill;
            memPreviewNotes.Location = new Point(0, 0);
            memPreviewNotes.Name = "memPreviewNotes";
            memPreviewNotes.Properties.ReadOnly = true;
            memPreviewNotes.Size = new Size(366, 381);
            memPreviewNotes.TabIndex = 0;
            //
            // tpPrivate
            //
            tpPrivate.Controls.Add(memPreviewPrivate);
            tpPrivate.Name = "tpPrivate";
            tpPrivate.Size = new Size(366, 381);
            tpPrivate.Text = "Private replies";
            //
            // tpAttachments
            //
            tpAttachments.Controls.Add(previewAttachments);
            tpAttachments.Name = "tpAttachments";
            tpAttachments.Size = new Size(366, 381);
            tpAttachments.Text = "Attachments";
            //
            // previewAttachments
            //
            previewAttachments.Dock = DockStyle.Fill;
            previewAttachments.Location = new Point(0, 0);
            previewAttachments.Name = "previewAttachments";
            previewAttachments.Size = new Size(366, 381);
            previewAttachments.TabIndex = 0;
            previewAttachments.Changed += previewAttachments_Changed;
            //
            // memPreviewPrivate
            //
            memPreviewPrivate.Dock = DockStyle.Fill;
            memPreviewPrivate.Location = new Point(0, 0);
            memPreviewPrivate.Name = "memPreviewPrivate";
            memPreviewPrivate.Properties.ReadOnly = true;
            memPreviewPrivate.Size = new Size(366, 381);
            memPreviewPrivate.TabIndex = 0;
            //
            // pnlQuickReply
            //
            pnlQuickReply.BorderStyle = BorderStyles.NoBorder;
            pnlQuickReply.Controls.Add(memQuickReply);
            pnlQuickReply.Controls.Add(pnlReplyButtons);
            pnlQuickReply.Dock = DockStyle.Bottom;
            pnlQuickReply.Location = new Point(6, 464);
            pnlQuickReply.Name = "pnlQuickReply";
            pnlQuickReply.Padding = new Padding(0, 6, 0, 0);
            pnlQuickReply.Size = new Size(368, 130);
            pnlQuickReply.TabIndex = 3;
            //
            // memQuickReply
            //
            memQuickReply.Dock = DockStyle.Fill;
            memQuickReply.Location = new Point(0, 6);
            memQuickReply.Name = "memQuickReply";
            memQuickReply.Properties.NullValuePrompt = "Write a reply";
            memQuickReply.Size = new Size(368, 88);
            memQuickReply.TabIndex = 0;
            //
            // pnlReplyButtons
            //
            pnlReplyButtons.BorderStyle = BorderStyles.NoBorder;
            pnlReplyButtons.Controls.Add(btnOpenTask);
            pnlReplyButtons.Controls.Add(btnReplyPrivate);
            pnlReplyButtons.Controls.Add(btnReplyAll);
            pnlReplyButtons.Dock = DockStyle.Bottom;
            pnlReplyButtons.Location = new Point(0, 94);
            pnlReplyButtons.Name = "pnlReplyButtons";
            pnlReplyButtons.Padding = new Padding(0, 6, 0, 0);
            pnlReplyButtons.Size = new Size(368, 36);
            pnlReplyButtons.TabIndex = 1;
            //
            // btnOpenTask
            //
            btnOpenTask.Dock = DockStyle.Left;
            btnOpenTask.Location = new Point(0, 6);
            btnOpenTask.Name = "btnOpenTask";
            btnOpenTask.Size = new Size(90, 30);
            btnOpenTask.TabIndex = 2;
            btnOpenTask.Text = "Open task";
            btnOpenTask.Click += btnOpenTask_Click;
            //
            // btnReplyPrivate
            //
            btnReplyPrivate.Dock = DockStyle.Right;
            btnReplyPrivate.Location = new Point(158, 6);
            btnReplyPrivate.Name = "btnReplyPrivate";
            btnReplyPrivate.Size = new Size(110, 30);
            btnReplyPrivate.TabIndex = 1;
            btnReplyPrivate.Text = "Reply privately";
            btnReplyPrivate.Click += btnReplyPrivate_Click;
            //
            // btnReplyAll
            //
            btnReplyAll.Dock = DockStyle.Right;
            btnReplyAll.Location = new Point(268, 6);
            btnReplyAll.Name = "btnReplyAll";
            btnReplyAll.Size = new Size(100, 30);
            btnReplyAll.TabIndex = 0;
            btnReplyAll.Text = "Reply to all";
            btnReplyAll.Click += btnReplyAll_Click;
            //
            // lblPreviewMeta
            //
            lblPreviewMeta.AllowHtmlString = false;
            lblPreviewMeta.Appearance.ForeColor = SystemColors.GrayText;
            lblPreviewMeta.Appearance.Options.UseForeColor = true;
            lblPreviewMeta.AutoSizeMode = LabelAutoSizeMode.Vertical;
            lblPreviewMeta.Dock = DockStyle.Top;
            lblPreviewMeta.Location = new Point(6, 30);
            lblPreviewMeta.Name = "lblPreviewMeta";
            lblPreviewMeta.Padding = new Padding(0, 2, 0, 8);
            lblPreviewMeta.Size = new Size(368, 28);
            lblPreviewMeta.TabIndex = 1;
            //
            // lblPreviewSubject
            //
            lblPreviewSubject.Appearance.FontSizeDelta = 3;
            lblPreviewSubject.Appearance.FontStyleDelta = FontStyle.Bold;
            lblPreviewSubject.Appearance.Options.UseFont = true;
            lblPreviewSubject.AutoSizeMode = LabelAutoSizeMode.Vertical;
            lblPreviewSubject.Dock = DockStyle.Top;
            lblPreviewSubject.Location = new Point(6, 6);
            lblPreviewSubject.Name = "lblPreviewSubject";
            lblPreviewSubject.Size = new Size(368, 24);
            lblPreviewSubject.TabIndex = 0;
            lblPreviewSubject.Text = "Select a task";
            //
            // frmTasksMain
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1200, 750);
            Controls.Add(splitMain);
            Controls.Add(accordionFolders);
            Controls.Add(ribbonStatusBar);
            Controls.Add(ribbonControl);
            Name = "frmTasksMain";
            Ribbon = ribbonControl;
            StartPosition = FormStartPosition.CenterScreen;
            StatusBar = ribbonStatusBar;
            Text = "Melvinix Tasks";
            Load += frmTasksMain_Load;
            ((ISupportInitialize)ribbonControl).EndInit();
            ((ISupportInitialize)accordionFolders).EndInit();
            ((ISupportInitialize)splitMain.Panel1).EndInit();
            splitMain.Panel1.ResumeLayout(false);
            ((ISupportInitialize)splitMain.Panel2).EndInit();
            splitMain.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitMain).EndInit();
            splitMain.ResumeLayout(false);
            ((ISupportInitialize)gridTasks).EndInit();
            ((ISupportInitialize)viewTasks).EndInit();
            ((ISupportInitialize)tileBoard).EndInit();
            ((ISupportInitialize)schedulerDataStorage).EndInit();
            ((ISupportInitialize)schedulerControl).EndInit();
            ((ISupportInitialize)riState).EndInit();
            ((ISupportInitialize)svgStateIcons).EndInit();
            ((ISupportInitialize)pnlPreview).EndInit();
            pnlPreview.ResumeLayout(false);
            ((ISupportInitialize)tabPreview).EndInit();
            tabPreview.ResumeLayout(false);
            tpThread.ResumeLayout(false);
            ((ISupportInitialize)memPreviewThread.Properties).EndInit();
            tpNotes.ResumeLayout(false);
            ((ISupportInitialize)memPreviewNotes.Properties).EndInit();
            tpPrivate.ResumeLayout(false);
            tpAttachments.ResumeLayout(false);
            ((ISupportInitialize)memPreviewPrivate.Properties).EndInit();
            ((ISupportInitialize)pnlQuickReply).EndInit();
            pnlQuickReply.ResumeLayout(false);
            ((ISupportInitialize)memQuickReply.Properties).EndInit();
            ((ISupportInitialize)pnlReplyButtons).EndInit();
            pnlReplyButtons.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
