/*
 * Shows a record's attached files in a grid and lets the user add them from a file dialog, a drop
 * or the clipboard, then open them, save a copy or remove them. Every add goes through Save. While
 * a new task has no id, Save queues the bytes in _pending; otherwise it hands them to the current
 * IAttachmentHost. Each change ends in Fill, which rebuilds the rows and then calls SetButtons, so
 * the buttons always follow the latest list and focus. The caller must pick a mode first with
 * ShowNew, ShowTask, ShowHost or Clear, and after a new task is saved it calls SavePending to move
 * the queued files onto it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using PriteMex.Data;

namespace PriteMex
{
    // The strip of attached files on a task, under its sheet: add, paste a screenshot,
    // open, save a copy, remove.
    //
    // Three states share the strip: a task that is being edited (ShowTask), a task
    // being created (the attachments wait in memory and are handed over once it saves,
    // see ShowNew and SavePending), and any other record that holds files through an
    // attachment host (ShowHost).

    public class ctrlTaskAttachments : XtraUserControl
    {
        private System.ComponentModel.IContainer components;
        private PanelControl pnlButtons;
        private SimpleButton btnRemove;
        private SimpleButton btnSaveAs;
        private SimpleButton btnOpen;
        private SimpleButton btnPaste;
        private SimpleButton btnAdd;
        private DevExpress.XtraGrid.GridControl gridAttachments;
        private GridView viewAttachments;
        private DevExpress.XtraGrid.Columns.GridColumn colFileName;
        private DevExpress.XtraGrid.Columns.GridColumn colSize;
        private DevExpress.XtraGrid.Columns.GridColumn colAddedBy;
        private DevExpress.XtraGrid.Columns.GridColumn colAddedDate;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;

        /// <summary>
        /// One store for the control's lifetime, shared by every TaskAttachmentHost that ShowTask
        /// and SavePending build around a task row.
        /// </summary>
        private readonly TaskStore _store = new TaskStore();
        private IAttachmentHost _host;    // the record whose files are being shown, or null
        /// <summary>
        /// The name passed with every add and removal, shown as "Added by" for waiting files, and
        /// checked by CanRemove.
        /// </summary>
        private string _user;
        /// <summary>
        /// Gates the Add and Paste buttons, Ctrl+V, dragging and dropping, and the empty-list hint.
        /// ShowHost forces it false when there is no host, so adding doesn't reach a null _host
        /// through those paths.
        /// </summary>
        private bool _canAdd;
        /// <summary>
        /// Passed to CanRemove for saved files only; a waiting file can always be removed.
        /// </summary>
        private bool _canManage;
        /// <summary>
        /// True only from ShowNew until the next ShowHost or Clear. It picks _pending over _host in
        /// Items, Save and DataOf, and keeps Changed from being raised.
        /// </summary>
        private bool _isNew;
        /// <summary>
        /// Files for a task not yet saved, in the order they were added. Every Show method, Clear
        /// and SavePending empties it, so switching records discards them.
        /// </summary>
        private readonly List<PendingAttachment> _pending = new List<PendingAttachment>();

        // What the files belong to, in words ("task"), used in the messages.
        public string RecordName { get; set; } = "task";

        // A file was added or removed on a saved record - not while a new task is
        // being typed up, where the host collects the files on save.
        public event EventHandler Changed;

        public ctrlTaskAttachments()
        {
            InitializeComponent();

            btnAdd.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_add");
            btnPaste.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_image");
            btnOpen.ImageOptions.SvgImage = TaskUi.Icon("outlook%20inspired/open");
            btnSaveAs.ImageOptions.SvgImage = TaskUi.Icon("outlook%20inspired/save");
            btnRemove.ImageOptions.SvgImage = TaskUi.Icon("icon%20builder/actions_remove");

            // Runs once the icons are set, so the strip starts with adding and dropping off:
            // _canAdd stays false until a Show method is called.
            SetButtons();
        }

        // How many files are there to show (saved or waiting for a new task).
        public int Count
        {
            // Reads the grid's data source, so it counts the rows from the last Fill. It is 0
            // before the first Fill, when the source is still null.
            get { return (gridAttachments.DataSource as IList)?.Count ?? 0; }
        }

        // A task that is being created: its files wait here until it has been saved.
        public void ShowNew(string user)
        {
            // There is no host, and the user may add and remove freely, because nothing has been
            // saved to anyone else yet.
            _isNew = true;
            _host = null;
            _user = user;
            _canAdd = true;
            _canManage = true;
            _pending.Clear();
            Fill();
        }

        // An existing record: whether the user may add files, and whether they may
        // remove files other than their own, is decided by the caller.
        public void ShowTask(TaskRecord row, string user, bool canAdd, bool canManage)
        {
            // A null row becomes a null host, which ShowHost turns into an empty list with adding
            // off.
            ShowHost(row == null ? null : new TaskAttachmentHost(_store, row), user, canAdd, canManage);
        }

        public void ShowHost(IAttachmentHost host, string user, bool canAdd, bool canManage)
        {
            _isNew = false;
            _host = host;
            _user = user;
            // Without a host there is nowhere to save to, so adding is refused whatever the caller
            // allowed.
            _canAdd = canAdd && host != null;
            _canManage = canManage;
            _pending.Clear();
            Fill();
        }

        // Lets the user pick files from disk and adds each the way a drop or a paste
        // does, including the checks on size and type.
        public void AddFromFileDialog()
        {
            if (!_canAdd)
            {
                return;
            }
            if (openFileDialog.ShowDialog(FindForm()) == DialogResult.OK)
            {
                // FileNames holds every picked file because the dialog allows several to be
                // selected.
                AddFiles(openFileDialog.FileNames);
            }
        }

        // No record on the sheet: nothing is shown and nothing can be added.
        public void Clear()
        {
            // _user and _canManage keep their old values; with no rows they aren't consulted.
            _isNew = false;
            _host = null;
            _canAdd = false;
            _pending.Clear();
            Fill();
        }

        // Saves the files that waited for a new task, once the task itself has been
        // saved; returns the files that couldn't be saved, each with the reason.
        public List<string> SavePending(TaskRecord row, string user)
        {
            return SavePending(new TaskAttachmentHost(_store, row), user);
        }

        /// <summary>
        /// Each file is tried on its own, so one failure doesn't stop the rest. For example, three
        /// waiting files where the second throws give a one-entry list "name: message", and the
        /// other two are saved. The queue is emptied afterwards whether or not every file went
        /// through, and the grid isn't refilled here.
        /// </summary>
        public List<string> SavePending(IAttachmentHost host, string user)
        {
            List<string> problems = new List<string>();
            foreach (PendingAttachment p in _pending)
            {
                try
                {
                    // p.FileName already went through SafeFileName when it was queued.
                    host.AddAttachment(user, p.FileName, p.Data);
                }
                catch (Exception ex)
                {
                    problems.Add(p.FileName + ": " + ex.Message);
                }
            }
            _pending.Clear();
            return problems;
        }

        // --- the list, and the buttons that are to do with it -------------------

        // One row of the list: a saved file, or one waiting for a new task.
        private sealed class AttachmentItem
        {
            /// <summary>
            /// Exactly one of Saved and Pending is set. The properties below are copies for the
            /// grid, which binds its columns to them by FieldName.
            /// </summary>
            public TaskAttachment Saved;
            public PendingAttachment Pending;
            public string FileName { get; set; }
            public string SizeText { get; set; }
            public string AddedBy { get; set; }
            public DateTime? AddedDate { get; set; }
        }

        /// <summary>
        /// Builds a new list each time and assigns it, so the grid rebinds. SetButtons follows
        /// because the focused row may have changed or gone.
        /// </summary>
        private void Fill()
        {
            List<AttachmentItem> items;
            try
            {
                items = Items();
            }
            catch (Exception ex)
            {
                // A failure to read the files leaves the list empty rather than
                // blocking the sheet behind a message box.
                items = new List<AttachmentItem>();
                Trace.WriteLine("PriteMex attachments failed to load: " + ex.Message);
            }
            gridAttachments.DataSource = items;
            SetButtons();
        }

        /// <summary>
        /// _isNew is tested before _host because ShowNew leaves _host null. Waiting files carry the
        /// current user and no date.
        /// </summary>
        private List<AttachmentItem> Items()
        {
            if (_isNew)
            {
                return _pending.Select(p => new AttachmentItem
                {
                    Pending = p,
                    FileName = p.FileName,
                    SizeText = p.SizeText,
                    AddedBy = _user,
                }).ToList();
            }
            if (_host == null)
            {
                return new List<AttachmentItem>();
            }
            return _host.GetAttachments().Select(a => new AttachmentItem
            {
                Saved = a,
                FileName = a.FileName,
                SizeText = a.SizeText,
                AddedBy = a.AddedBy,
                AddedDate = a.AddedDate,
            }).ToList();
        }

        private AttachmentItem FocusedItem()
        {
            // Null when the list is empty or no row is focused.
            return viewAttachments.GetFocusedRow() as AttachmentItem;
        }

        // Add and Paste need the right to add; Open and Save a copy need a row;
        // Remove needs a row and the right to remove that file.
        private void SetButtons()
        {
            AttachmentItem item = FocusedItem();
            btnAdd.Enabled = btnPaste.Enabled = _canAdd;
            btnOpen.Enabled = btnSaveAs.Enabled = item != null;
            // A waiting file is always removable; a saved one depends on CanRemove with the user
            // and the manage right.
            btnRemove.Enabled = item != null
                                && (item.Pending != null
                                    || TaskAttachmentRules.CanRemove(item.Saved, _user, _canManage));
            // Overrides the designer's AllowDrop of true, so a read-only strip refuses drops at
            // the control level too.
            gridAttachments.AllowDrop = _canAdd;
        }

        private void viewAttachments_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            SetButtons();
        }

        private void viewAttachments_CustomDrawEmptyForeground(object sender, CustomDrawEventArgs e)
        {
            // Only drawn while the grid has no rows. Setting Handled stops the grid's own empty
            // text from being drawn over it.
            string text = _canAdd
                ? "No files yet. Drop files here, or paste a screenshot with Ctrl+V."
                : "No files.";
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                e.Cache.DrawString(text, e.Appearance.Font, e.Cache.GetSolidBrush(
                    DevExpress.LookAndFeel.DXSkinColors.ForeColors.DisabledText),
                    e.Bounds, format);
            e.Handled = true;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddFromFileDialog();
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            PasteFromClipboard();
        }

        private void viewAttachments_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete and Enter follow the buttons' Enabled state, so the keyboard obeys the same
            // rules SetButtons sets.
            if (e.KeyCode == Keys.V && e.Control && _canAdd)
            {
                e.Handled = true;
                PasteFromClipboard();
            }
            else if (e.KeyCode == Keys.Delete && btnRemove.Enabled)
            {
                e.Handled = true;
                RemoveFocused();
            }
            else if (e.KeyCode == Keys.Return && btnOpen.Enabled)
            {
                e.Handled = true;
                OpenFocused();
            }
        }

        // What was copied: files (Explorer's Copy), or a picture such as a screenshot
        // or a browser's "copy image".
        private void PasteFromClipboard()
        {
            try
            {
                // Files are checked first, so a clipboard that holds both files and a picture
                // attaches the files.
                if (Clipboard.ContainsFileDropList())
                {
                    AddFiles(Clipboard.GetFileDropList().Cast<string>());
                }
                else if (Clipboard.ContainsImage())
                {
                    using (Image image = Clipboard.GetImage())
                    using (MemoryStream stream = new MemoryStream())
                    {
                        // The picture is re-encoded as PNG whatever its source, and named from the
                        // current time by ScreenshotName.
                        image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                        AddData(TaskAttachmentRules.ScreenshotName(DateTime.Now), stream.ToArray());
                    }
                }
                else
                {
                    TaskUi.Info(FindForm(), "There's no picture or file on the clipboard. " +
                        "Take a screenshot (Windows key + Shift + S) or copy a file first.");
                }
            }
            catch (Exception ex)
            {
                TaskUi.Error(FindForm(), "paste the attachment", ex);
            }
        }

        private void gridAttachments_DragEnter(object sender, DragEventArgs e)
        {
            // Shows the copy cursor only for files or a bitmap, and only when adding is allowed;
            // anything else shows no-drop.
            e.Effect = _canAdd
                && (e.Data.GetDataPresent(DataFormats.FileDrop) || e.Data.GetDataPresent(DataFormats.Bitmap))
                    ? DragDropEffects.Copy
                    : DragDropEffects.None;
        }

        private void gridAttachments_DragDrop(object sender, DragEventArgs e)
        {
            if (!_canAdd)
            {
                return;
            }
            try
            {
                // When the drop carries files, the bitmap branch is never reached, so a drop never
                // attaches both.
                string[] paths = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (paths != null)
                {
                    AddFiles(paths);
                    return;
                }
                Image image = e.Data.GetData(DataFormats.Bitmap) as Image;
                if (image != null)
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                        AddData(TaskAttachmentRules.ScreenshotName(DateTime.Now), stream.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                TaskUi.Error(FindForm(), "attach the file", ex);
            }
        }

        /// <summary>
        /// Checks and saves each path on its own and collects a reason for every path it skips, so
        /// one bad file doesn't stop the batch. The finally block restores the cursor and refills
        /// even after an exception, so files saved before it still appear.
        /// </summary>
        private void AddFiles(IEnumerable<string> paths)
        {
            List<string> rejected = new List<string>();
            int added = 0;
            Cursor = Cursors.WaitCursor;
            try
            {
                foreach (string path in paths)
                {
                    // A folder is caught before FileInfo, which would report it as not existing.
                    if (Directory.Exists(path))
                    {
                        rejected.Add("\"" + Path.GetFileName(path) + "\" is a folder; attach the files in it instead.");
                        continue;
                    }
                    FileInfo info = new FileInfo(path);
                    // A path that no longer exists reaches Problem with a size of 0.
                    string problem = TaskAttachmentRules.Problem(info.Name, info.Exists ? info.Length : 0);
                    if (problem != null)
                    {
                        rejected.Add(problem);
                        continue;
                    }
                    try
                    {
                        // The whole file is read into memory before saving.
                        Save(info.Name, File.ReadAllBytes(path));
                        added++;
                    }
                    catch (Exception ex)
                    {
                        rejected.Add(info.Name + ": " + ex.Message);
                    }
                }
            }
            finally
            {
                Cursor = Cursors.Default;
                Fill();
            }

            if (rejected.Count > 0)
            {
                TaskUi.Warn(FindForm(), "Some files weren't attached:\r\n\r\n" + string.Join("\r\n", rejected));
            }
            if (added > 0 && !_isNew)
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        private void AddData(string name, byte[] data)
        {
            // The same size and type check the file paths get, applied to the byte count.
            string problem = TaskAttachmentRules.Problem(name, data.Length);
            if (problem != null)
            {
                TaskUi.Warn(FindForm(), problem);
                return;
            }
            // On a saved record, an exception from AddAttachment goes up to the paste or drop
            // handler's catch, which reports it.
            Save(name, data);
            Fill();
            if (!_isNew)
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        // While a new task has no id yet, the file waits; it's saved with the task.
        private void Save(string name, byte[] data)
        {
            if (_isNew)
            {
                // On a new task the name is made safe when queued; on a saved record the name goes
                // to the host as given.
                _pending.Add(new PendingAttachment { FileName = TaskAttachmentRules.SafeFileName(name), Data = data });
            }
            else
            {
                _host.AddAttachment(_user, name, data);
            }
        }

        private byte[] DataOf(AttachmentItem item)
        {
            // Saved data is fetched from the host on each call; null means the host no longer has
            // that file.
            return item.Pending != null ? item.Pending.Data : _host.GetAttachmentData(item.Saved.Id);
        }

        // Writes the file, under its own name, into a folder of its own in the temp
        // folder and opens it with the viewer Windows has for it. A program or a
        // script runs when opened, so the user is asked first.
        private void OpenFocused()
        {
            AttachmentItem item = FocusedItem();
            if (item == null)
            {
                return;
            }
            try
            {
                // The confirmation comes before any data is read or written, so declining leaves
                // nothing in the temp folder.
                if (TaskAttachmentRules.RunsWhenOpened(item.FileName)
                    && !TaskUi.Confirm(FindForm(), "\"" + item.FileName + "\" is a program or script: opening it runs it on this computer." +
                        "\r\n\r\nOnly open it if you trust who sent it. Open it anyway?"))
                {
                    return;
                }

                byte[] data = DataOf(item);
                if (data == null)
                {
                    TaskUi.Warn(FindForm(), "That file is no longer on the " + RecordName + ".");
                    Fill();   // refresh - the list may not know the task's files changed underneath it
                    return;
                }
                // A fresh GUID folder per open lets two files with the same name, or one file
                // opened twice, sit side by side without overwriting a copy a viewer still holds.
                // Nothing here deletes them.
                string folder = Path.Combine(Path.GetTempPath(), "MelvinixTasks", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                string path = Path.Combine(folder, TaskAttachmentRules.SafeFileName(item.FileName));
                File.WriteAllBytes(path, data);
                // UseShellExecute hands the path to Windows, which picks the program associated
                // with the file's extension.
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                TaskUi.Error(FindForm(), "open the file", ex);
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenFocused();
        }

        private void viewAttachments_DoubleClick(object sender, EventArgs e)
        {
            // The mouse position is turned into grid coordinates and hit-tested, so
            // double-clicking the empty area or a line between rows does nothing.
            if (viewAttachments.CalcHitInfo(gridAttachments.PointToClient(Control.MousePosition)).InRow)
            {
                OpenFocused();
            }
        }

        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            AttachmentItem item = FocusedItem();
            if (item == null)
            {
                return;
            }
            // Only the suggested name is made safe; the user may still choose any name and folder.
            saveFileDialog.FileName = TaskAttachmentRules.SafeFileName(item.FileName);
            if (saveFileDialog.ShowDialog(FindForm()) != DialogResult.OK)
            {
                return;
            }
            try
            {
                // The data is fetched after the dialog closes, so cancelling costs no read from
                // the host.
                byte[] data = DataOf(item);
                if (data == null)
                {
                    TaskUi.Warn(FindForm(), "That file is no longer on the " + RecordName + ".");
                    Fill();
                    return;
                }
                File.WriteAllBytes(saveFileDialog.FileName, data);
            }
            catch (Exception ex)
            {
                TaskUi.Error(FindForm(), "save the file", ex);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            RemoveFocused();
        }

        // The button and the Delete key are the same action: one place for the
        // rights check and the confirmation.
        private void RemoveFocused()
        {
            AttachmentItem item = FocusedItem();
            if (item == null)
            {
                return;
            }
            // A waiting file is dropped from the queue without asking and without Changed, since
            // nothing was saved.
            if (item.Pending != null)
            {
                _pending.Remove(item.Pending);
                Fill();
                return;
            }
            // The rights are checked here as well, so the removal is guarded even apart from the
            // button's state.
            if (!TaskAttachmentRules.CanRemove(item.Saved, _user, _canManage))
            {
                return;
            }
            if (!TaskUi.Confirm(FindForm(),
                "Remove \"" + item.FileName + "\" from the " + RecordName + " for everyone?"))
            {
                return;
            }
            try
            {
                _host.RemoveAttachment(item.Saved, _user);
                Fill();
                // Raised after Fill, so a handler that reads Count sees the list without the file.
                Changed?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                TaskUi.Error(FindForm(), "remove the file", ex);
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

        /// <summary>
        /// The buttons dock left in reverse order of being added, so btnAdd, added last, sits
        /// leftmost. The grid is added before the panel so the panel docks to the top first and the
        /// grid fills the rest. The date column is built but kept hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlButtons = new DevExpress.XtraEditors.PanelControl();
            this.btnRemove = new DevExpress.XtraEditors.SimpleButton();
            this.btnSaveAs = new DevExpress.XtraEditors.SimpleButton();
            this.btnOpen = new DevExpress.XtraEditors.SimpleButton();
            this.btnPaste = new DevExpress.XtraEditors.SimpleButton();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.gridAttachments = new DevExpress.XtraGrid.GridControl();
            this.viewAttachments = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colFileName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSize = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAddedBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAddedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();

            ((System.ComponentModel.ISupportInitialize)(this.pnlButtons)).BeginInit();
            this.pnlButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridAttachments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewAttachments)).BeginInit();
            this.SuspendLayout();

            // pnlButtons: the row of buttons above the list, each docked left.
            this.pnlButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlButtons.Controls.Add(this.btnRemove);
            this.pnlButtons.Controls.Add(this.btnSaveAs);
            this.pnlButtons.Controls.Add(this.btnOpen);
            this.pnlButtons.Controls.Add(this.btnPaste);
            this.pnlButtons.Controls.Add(this.btnAdd);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlButtons.Location = new System.Drawing.Point(0, 0);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.pnlButtons.Size = new System.Drawing.Size(480, 30);
            this.pnlButtons.TabIndex = 0;

            // The actions; all but Add show only their 16x16 icon, with a tooltip.
            this.btnRemove.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnRemove.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnRemove.Location = new System.Drawing.Point(360, 0);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(30, 26);
            this.btnRemove.TabIndex = 4;
            this.btnRemove.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.btnRemove.Text = "";
            this.btnRemove.ToolTip = "Remove the file from the task (Delete key)";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);

            this.btnSaveAs.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnSaveAs.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnSaveAs.Location = new System.Drawing.Point(276, 0);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(30, 26);
            this.btnSaveAs.TabIndex = 3;
            this.btnSaveAs.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.btnSaveAs.Text = "";
            this.btnSaveAs.ToolTip = "Save a copy of the file";
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);

            this.btnOpen.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnOpen.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnOpen.Location = new System.Drawing.Point(204, 0);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(30, 26);
            this.btnOpen.TabIndex = 2;
            this.btnOpen.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.btnOpen.Text = "";
            this.btnOpen.ToolTip = "Open the file (double-click or Enter)";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);

            this.btnPaste.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnPaste.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnPaste.Location = new System.Drawing.Point(84, 0);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(30, 26);
            this.btnPaste.TabIndex = 1;
            this.btnPaste.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this.btnPaste.Text = "";
            this.btnPaste.ToolTip = "Paste a screenshot, or files you copied (Ctrl+V in the list)";
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);

            this.btnAdd.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnAdd.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnAdd.Location = new System.Drawing.Point(0, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(66, 26);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add";
            this.btnAdd.ToolTip = "Attach files (or drag them onto the list)";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);

            // gridAttachments
            this.gridAttachments.AllowDrop = true;
            this.gridAttachments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridAttachments.Location = new System.Drawing.Point(0, 30);
            this.gridAttachments.MainView = this.viewAttachments;
            this.gridAttachments.Name = "gridAttachments";
            this.gridAttachments.Size = new System.Drawing.Size(480, 90);
            this.gridAttachments.TabIndex = 1;
            this.gridAttachments.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.viewAttachments });
            this.gridAttachments.DragEnter += new System.Windows.Forms.DragEventHandler(this.gridAttachments_DragEnter);
            this.gridAttachments.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridAttachments_DragDrop);

            // viewAttachments: read-only, without column headers, group panel or
            // row indicator.
            this.viewAttachments.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colFileName,
            this.colSize,
            this.colAddedBy,
            this.colAddedDate});
            this.viewAttachments.GridControl = this.gridAttachments;
            this.viewAttachments.Name = "viewAttachments";
            this.viewAttachments.OptionsBehavior.Editable = false;
            this.viewAttachments.OptionsBehavior.ReadOnly = true;
            this.viewAttachments.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.viewAttachments.OptionsView.ShowColumnHeaders = false;
            this.viewAttachments.OptionsView.ShowGroupPanel = false;
            this.viewAttachments.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            this.viewAttachments.OptionsView.ShowIndicator = false;
            this.viewAttachments.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.True;
            this.viewAttachments.CustomDrawEmptyForeground += new DevExpress.XtraGrid.Views.Base.CustomDrawEventHandler(this.viewAttachments_CustomDrawEmptyForeground);
            this.viewAttachments.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.viewAttachments_FocusedRowChanged);
            this.viewAttachments.KeyDown += new System.Windows.Forms.KeyEventHandler(this.viewAttachments_KeyDown);
            this.viewAttachments.DoubleClick += new System.EventHandler(this.viewAttachments_DoubleClick);

            // colFileName
            this.colFileName.Caption = "File";
            this.colFileName.FieldName = "FileName";
            this.colFileName.Name = "colFileName";
            this.colFileName.Visible = true;
            this.colFileName.VisibleIndex = 0;
            this.colFileName.Width = 240;

            // colSize, in grey text
            this.colSize.AppearanceCell.ForeColor = System.Drawing.SystemColors.GrayText;
            this.colSize.AppearanceCell.Options.UseForeColor = true;
            this.colSize.Caption = "Size";
            this.colSize.FieldName = "SizeText";
            this.colSize.Name = "colSize";
            this.colSize.Visible = true;
            this.colSize.VisibleIndex = 1;
            this.colSize.Width = 60;

            // colAddedBy, in grey text
            this.colAddedBy.AppearanceCell.ForeColor = System.Drawing.SystemColors.GrayText;
            this.colAddedBy.AppearanceCell.Options.UseForeColor = true;
            this.colAddedBy.Caption = "Added by";
            this.colAddedBy.FieldName = "AddedBy";
            this.colAddedBy.Name = "colAddedBy";
            this.colAddedBy.Visible = true;
            this.colAddedBy.VisibleIndex = 2;
            this.colAddedBy.Width = 80;

            // colAddedDate, in grey text, hidden
            this.colAddedDate.AppearanceCell.ForeColor = System.Drawing.SystemColors.GrayText;
            this.colAddedDate.AppearanceCell.Options.UseForeColor = true;
            this.colAddedDate.Caption = "Added";
            this.colAddedDate.DisplayFormat.FormatString = "g";
            this.colAddedDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colAddedDate.FieldName = "AddedDate";
            this.colAddedDate.Name = "colAddedDate";
            this.colAddedDate.Visible = false;
            this.colAddedDate.VisibleIndex = -1;
            this.colAddedDate.Width = 100;

            this.openFileDialog.Multiselect = true;
            this.openFileDialog.Title = "Attach files";
            this.saveFileDialog.Title = "Save a copy";

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridAttachments);
            this.Controls.Add(this.pnlButtons);
            this.Name = "ctrlTaskAttachments";
            // A compact strip: the buttons' row plus a couple of files' worth of list.
            this.Size = new System.Drawing.Size(480, 120);

            ((System.ComponentModel.ISupportInitialize)(this.pnlButtons)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridAttachments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewAttachments)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
