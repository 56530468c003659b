namespace PriteMex
{
    partial class frmTaskTemplates
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.splitMain = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridTemplates = new DevExpress.XtraGrid.GridControl();
            this.viewTemplates = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRepeat = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNextRun = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOwner = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pnlListButtons = new DevExpress.XtraEditors.PanelControl();
            this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.btnNewTemplate = new DevExpress.XtraEditors.SimpleButton();
            this.layoutEditor = new DevExpress.XtraLayout.LayoutControl();
            this.lblReadOnly = new DevExpress.XtraEditors.LabelControl();
            this.lblOwner = new DevExpress.XtraEditors.LabelControl();
            this.txtName = new DevExpress.XtraEditors.TextEdit();
            this.tokTo = new DevExpress.XtraEditors.TokenEdit();
            this.cboTaskCode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtSubject = new DevExpress.XtraEditors.TextEdit();
            this.memNotes = new DevExpress.XtraEditors.MemoEdit();
            this.tglResponse = new DevExpress.XtraEditors.ToggleSwitch();
            this.spnDueDays = new DevExpress.XtraEditors.SpinEdit();
            this.cboRepeat = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cboWeekday = new DevExpress.XtraEditors.ComboBoxEdit();
            this.spnMonthDay = new DevExpress.XtraEditors.SpinEdit();
            this.lblNext = new DevExpress.XtraEditors.LabelControl();
            this.chkActive = new DevExpress.XtraEditors.CheckEdit();
            this.chkShared = new DevExpress.XtraEditors.CheckEdit();
            this.layoutRoot = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciReadOnly = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciOwner = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTo = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTaskCode = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciSubject = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciNotes = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciResponse = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciDueDays = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgSchedule = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciRepeat = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciWeekday = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciMonthDay = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciNext = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciActive = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciShared = new DevExpress.XtraLayout.LayoutControlItem();
            this.pnlButtons = new DevExpress.XtraEditors.PanelControl();
            this.btnUse = new DevExpress.XtraEditors.SimpleButton();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain.Panel1)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain.Panel2)).BeginInit();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTemplates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewTemplates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlListButtons)).BeginInit();
            this.pnlListButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutEditor)).BeginInit();
            this.layoutEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tokTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTaskCode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memNotes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tglResponse.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnDueDays.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboRepeat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboWeekday.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnMonthDay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkActive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShared.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutRoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciReadOnly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciOwner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTaskCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSubject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciResponse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDueDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgSchedule)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciRepeat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciWeekday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciMonthDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciActive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciShared)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlButtons)).BeginInit();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Location = new System.Drawing.Point(0, 0);
            this.splitMain.Name = "splitMain";
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.gridTemplates);
            this.splitMain.Panel1.Controls.Add(this.pnlListButtons);
            this.splitMain.Panel1.Text = "Panel1";
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.layoutEditor);
            this.splitMain.Panel2.Text = "Panel2";
            this.splitMain.Size = new System.Drawing.Size(1000, 572);
            this.splitMain.SplitterPosition = 380;
            this.splitMain.TabIndex = 0;
            // 
            // gridTemplates
            // 
            this.gridTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridTemplates.Location = new System.Drawing.Point(0, 0);
            this.gridTemplates.MainView = this.viewTemplates;
            this.gridTemplates.Name = "gridTemplates";
            this.gridTemplates.Size = new System.Drawing.Size(380, 532);
            this.gridTemplates.TabIndex = 0;
            this.gridTemplates.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewTemplates});
            // 
            // viewTemplates
            // 
            this.viewTemplates.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colRepeat,
            this.colNextRun,
            this.colOwner,
            this.colId});
            this.viewTemplates.GridControl = this.gridTemplates;
            this.viewTemplates.Name = "viewTemplates";
            this.viewTemplates.OptionsBehavior.Editable = false;
            this.viewTemplates.OptionsBehavior.ReadOnly = true;
            this.viewTemplates.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.viewTemplates.OptionsView.ShowGroupPanel = false;
            this.viewTemplates.OptionsView.ShowIndicator = false;
            this.viewTemplates.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.viewTemplates_FocusedRowChanged);
            this.viewTemplates.DoubleClick += new System.EventHandler(this.viewTemplates_DoubleClick);
            // 
            // colName
            // 
            this.colName.Caption = "Template";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            this.colName.Width = 140;
            // 
            // colRepeat
            // 
            this.colRepeat.Caption = "Repeats";
            this.colRepeat.FieldName = "RepeatText";
            this.colRepeat.Name = "colRepeat";
            this.colRepeat.Visible = true;
            this.colRepeat.VisibleIndex = 1;
            this.colRepeat.Width = 100;
            // 
            // colNextRun
            // 
            this.colNextRun.Caption = "Next";
            this.colNextRun.DisplayFormat.FormatString = "ddd d MMM";
            this.colNextRun.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colNextRun.FieldName = "NextRun";
            this.colNextRun.Name = "colNextRun";
            this.colNextRun.Visible = true;
            this.colNextRun.VisibleIndex = 2;
            this.colNextRun.Width = 70;
            // 
            // colOwner
            // 
            this.colOwner.Caption = "By";
            this.colOwner.FieldName = "Owner";
            this.colOwner.Name = "colOwner";
            this.colOwner.Visible = true;
            this.colOwner.VisibleIndex = 3;
            this.colOwner.Width = 70;
            // 
            // colId
            // 
            this.colId.FieldName = "Id";
            this.colId.Name = "colId";
            // 
            // pnlListButtons
            // 
            this.pnlListButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlListButtons.Controls.Add(this.btnDelete);
            this.pnlListButtons.Controls.Add(this.btnNewTemplate);
            this.pnlListButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlListButtons.Location = new System.Drawing.Point(0, 532);
            this.pnlListButtons.Name = "pnlListButtons";
            this.pnlListButtons.Size = new System.Drawing.Size(380, 40);
            this.pnlListButtons.TabIndex = 1;
            // 
            // btnDelete
            // 
            this.btnDelete.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnDelete.Location = new System.Drawing.Point(132, 6);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(100, 28);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnNewTemplate
            // 
            this.btnNewTemplate.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnNewTemplate.Location = new System.Drawing.Point(6, 6);
            this.btnNewTemplate.Name = "btnNewTemplate";
            this.btnNewTemplate.Size = new System.Drawing.Size(120, 28);
            this.btnNewTemplate.TabIndex = 0;
            this.btnNewTemplate.Text = "New template";
            this.btnNewTemplate.Click += new System.EventHandler(this.btnNewTemplate_Click);
            // 
            // layoutEditor
            // 
            this.layoutEditor.Controls.Add(this.lblReadOnly);
            this.layoutEditor.Controls.Add(this.lblOwner);
            this.layoutEditor.Controls.Add(this.txtName);
            this.layoutEditor.Controls.Add(this.tokTo);
            this.layoutEditor.Controls.Add(this.cboTaskCode);
            this.layoutEditor.Controls.Add(this.txtSubject);
            this.layoutEditor.Controls.Add(this.memNotes);
            this.layoutEditor.Controls.Add(this.tglResponse);
            this.layoutEditor.Controls.Add(this.spnDueDays);
            this.layoutEditor.Controls.Add(this.cboRepeat);
            this.layoutEditor.Controls.Add(this.cboWeekday);
            this.layoutEditor.Controls.Add(this.spnMonthDay);
            this.layoutEditor.Controls.Add(this.lblNext);
            this.layoutEditor.Controls.Add(this.chkActive);
            this.layoutEditor.Controls.Add(this.chkShared);
            this.layoutEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutEditor.Location = new System.Drawing.Point(0, 0);
            this.layoutEditor.Name = "layoutEditor";
            this.layoutEditor.Root = this.layoutRoot;
            this.layoutEditor.Size = new System.Drawing.Size(610, 572);
            this.layoutEditor.TabIndex = 0;
            // 
            // lblReadOnly
            // 
            this.lblReadOnly.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblReadOnly.Appearance.Options.UseForeColor = true;
            this.lblReadOnly.Location = new System.Drawing.Point(12, 12);
            this.lblReadOnly.Name = "lblReadOnly";
            this.lblReadOnly.Size = new System.Drawing.Size(300, 13);
            this.lblReadOnly.StyleController = this.layoutEditor;
            this.lblReadOnly.TabIndex = 0;
            this.lblReadOnly.Text = "A shared template: only its owner or a task supervisor can change it.";
            // 
            // lblOwner
            // 
            this.lblOwner.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblOwner.Appearance.Options.UseForeColor = true;
            this.lblOwner.Location = new System.Drawing.Point(12, 29);
            this.lblOwner.Name = "lblOwner";
            this.lblOwner.Size = new System.Drawing.Size(80, 13);
            this.lblOwner.StyleController = this.layoutEditor;
            this.lblOwner.TabIndex = 1;
            this.lblOwner.Text = "New template";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(128, 46);
            this.txtName.Name = "txtName";
            this.txtName.Properties.MaxLength = 100;
            this.txtName.Properties.NullValuePrompt = "For example: Month-end stock count";
            this.txtName.Size = new System.Drawing.Size(470, 20);
            this.txtName.StyleController = this.layoutEditor;
            this.txtName.TabIndex = 2;
            this.txtName.EditValueChanged += new System.EventHandler(this.editor_Changed);
            // 
            // tokTo
            // 
            this.tokTo.Location = new System.Drawing.Point(128, 70);
            this.tokTo.Name = "tokTo";
            this.tokTo.Properties.EditMode = DevExpress.XtraEditors.TokenEditMode.TokenList;
            this.tokTo.Properties.EditValueType = DevExpress.XtraEditors.TokenEditValueType.String;
            this.tokTo.Properties.Separators.AddRange(new string[] {
            ",",
            ";"});
            this.tokTo.Size = new System.Drawing.Size(470, 20);
            this.tokTo.StyleController = this.layoutEditor;
            this.tokTo.TabIndex = 3;
            this.tokTo.EditValueChanged += new System.EventHandler(this.editor_Changed);
            // 
            // cboTaskCode
            // 
            this.cboTaskCode.Location = new System.Drawing.Point(128, 94);
            this.cboTaskCode.Name = "cboTaskCode";
            this.cboTaskCode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboTaskCode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboTaskCode.Size = new System.Drawing.Size(470, 20);
            this.cboTaskCode.StyleController = this.layoutEditor;
            this.cboTaskCode.TabIndex = 4;
            this.cboTaskCode.EditValueChanged += new System.EventHandler(this.editor_Changed);
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(128, 118);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Properties.MaxLength = 255;
            this.txtSubject.Size = new System.Drawing.Size(470, 20);
            this.txtSubject.StyleController = this.layoutEditor;
            this.txtSubject.TabIndex = 5;
            this.txtSubject.EditValueChanged += new System.EventHandler(this.editor_Changed);
            // 
            // memNotes
            // 
            this.memNotes.Location = new System.Drawing.Point(12, 158);
            this.memNotes.Name = "memNotes";
            this.memNotes.Properties.NullValuePrompt = "What needs doing";
            this.memNotes.Size = new System.Drawing.Size(586, 110);
            this.memNotes.StyleController = this.layoutEditor;
            this.memNotes.TabIndex = 6;
            this.memNotes.EditValueChanged += new System.EventHandler(this.editor_Changed);
            // 
            // tglResponse
            // 
            this.tglResponse.Location = new System.Drawing.Point(128, 272);
            this.tglResponse.Name = "tglResponse";
            this.tglResponse.Properties.OffText = "No, info only";
            this.tglResponse.Properties.OnText = "Yes";
            this.tglResponse.Size = new System.Drawing.Size(180, 20);
            this.tglResponse.StyleController = this.layoutEditor;
            this.tglResponse.TabIndex = 7;
            this.tglResponse.Toggled += new System.EventHandler(this.editor_Changed);
            // 
            // spnDueDays
            // 
            this.spnDueDays.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spnDueDays.Location = new System.Drawing.Point(128, 296);
            this.spnDueDays.Name = "spnDueDays";
            this.spnDueDays.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spnDueDays.Properties.IsFloatValue = false;
            this.spnDueDays.Properties.MaskSettings.Set("mask", "N0");
            this.spnDueDays.Properties.MaxValue = new decimal(new int[] {
            365,
            0,
            0,
            0});
            this.spnDueDays.Size = new System.Drawing.Size(100, 20);
            this.spnDueDays.StyleController = this.layoutEditor;
            this.spnDueDays.TabIndex = 8;
            this.spnDueDays.EditValueChanged += new System.EventHandler(this.editor_Changed);
            // 
            // cboRepeat
            // 
            this.cboRepeat.Location = new System.Drawing.Point(140, 355);
            this.cboRepeat.Name = "cboRepeat";
            this.cboRepeat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboRepeat.Properties.Items.AddRange(new object[] {
            "Never (use it by hand)",
            "Every day",
            "Every weekday (Monday to Friday)",
            "Every week",
            "Every month"});
            this.cboRepeat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboRepeat.Size = new System.Drawing.Size(446, 20);
            this.cboRepeat.StyleController = this.layoutEditor;
            this.cboRepeat.TabIndex = 9;
            this.cboRepeat.SelectedIndexChanged += new System.EventHandler(this.editor_Changed);
            // 
            // cboWeekday
            // 
            this.cboWeekday.Location = new System.Drawing.Point(140, 379);
            this.cboWeekday.Name = "cboWeekday";
            this.cboWeekday.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboWeekday.Properties.Items.AddRange(new object[] {
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday",
            "Sunday"});
            this.cboWeekday.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboWeekday.Size = new System.Drawing.Size(446, 20);
            this.cboWeekday.StyleController = this.layoutEditor;
            this.cboWeekday.TabIndex = 10;
            this.cboWeekday.SelectedIndexChanged += new System.EventHandler(this.editor_Changed);
            // 
            // spnMonthDay
            // 
            this.spnMonthDay.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spnMonthDay.Location = new System.Drawing.Point(140, 403);
            this.spnMonthDay.Name = "spnMonthDay";
            this.spnMonthDay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spnMonthDay.Properties.IsFloatValue = false;
            this.spnMonthDay.Properties.MaskSettings.Set("mask", "N0");
            this.spnMonthDay.Properties.MaxValue = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.spnMonthDay.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spnMonthDay.Size = new System.Drawing.Size(100, 20);
            this.spnMonthDay.StyleController = this.layoutEditor;
            this.spnMonthDay.TabIndex = 11;
            this.spnMonthDay.EditValueChanged += new System.EventHandler(this.editor_Changed);
            // 
            // lblNext
            // 
            this.lblNext.Appearance.Options.UseTextOptions = true;
            this.lblNext.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblNext.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblNext.Location = new System.Drawing.Point(24, 427);
            this.lblNext.Name = "lblNext";
            this.lblNext.Size = new System.Drawing.Size(562, 26);
            this.lblNext.StyleController = this.layoutEditor;
            this.lblNext.TabIndex = 12;
            this.lblNext.Text = "Used by hand.";
            // 
            // chkActive
            // 
            this.chkActive.Location = new System.Drawing.Point(24, 457);
            this.chkActive.Name = "chkActive";
            this.chkActive.Properties.Caption = "On (untick to pause the schedule)";
            this.chkActive.Size = new System.Drawing.Size(562, 20);
            this.chkActive.StyleController = this.layoutEditor;
            this.chkActive.TabIndex = 13;
            this.chkActive.CheckedChanged += new System.EventHandler(this.editor_Changed);
            // 
            // chkShared
            // 
            this.chkShared.Location = new System.Drawing.Point(12, 493);
            this.chkShared.Name = "chkShared";
            this.chkShared.Properties.Caption = "Share with everyone (others can use it; only you and task supervisors can change " +
    "it)";
            this.chkShared.Size = new System.Drawing.Size(586, 20);
            this.chkShared.StyleController = this.layoutEditor;
            this.chkShared.TabIndex = 14;
            this.chkShared.CheckedChanged += new System.EventHandler(this.editor_Changed);
            // 
            // layoutRoot
            // 
            this.layoutRoot.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutRoot.GroupBordersVisible = false;
            this.layoutRoot.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciReadOnly,
            this.lciOwner,
            this.lciName,
            this.lciTo,
            this.lciTaskCode,
            this.lciSubject,
            this.lciNotes,
            this.lciResponse,
            this.lciDueDays,
            this.lcgSchedule,
            this.lciShared});
            this.layoutRoot.Name = "layoutRoot";
            this.layoutRoot.Size = new System.Drawing.Size(610, 572);
            this.layoutRoot.TextVisible = false;
            // 
            // lciReadOnly
            // 
            this.lciReadOnly.Control = this.lblReadOnly;
            this.lciReadOnly.Location = new System.Drawing.Point(0, 0);
            this.lciReadOnly.Name = "lciReadOnly";
            this.lciReadOnly.Size = new System.Drawing.Size(590, 17);
            this.lciReadOnly.TextVisible = false;
            // 
            // lciOwner
            // 
            this.lciOwner.Control = this.lblOwner;
            this.lciOwner.Location = new System.Drawing.Point(0, 17);
            this.lciOwner.Name = "lciOwner";
            this.lciOwner.Size = new System.Drawing.Size(590, 17);
            this.lciOwner.TextVisible = false;
            // 
            // lciName
            // 
            this.lciName.Control = this.txtName;
            this.lciName.Location = new System.Drawing.Point(0, 34);
            this.lciName.Name = "lciName";
            this.lciName.Size = new System.Drawing.Size(590, 24);
            this.lciName.Text = "Template name";
            this.lciName.TextSize = new System.Drawing.Size(104, 13);
            // 
            // lciTo
            // 
            this.lciTo.Control = this.tokTo;
            this.lciTo.Location = new System.Drawing.Point(0, 58);
            this.lciTo.Name = "lciTo";
            this.lciTo.Size = new System.Drawing.Size(590, 24);
            this.lciTo.Text = "To";
            this.lciTo.TextSize = new System.Drawing.Size(104, 13);
            // 
            // lciTaskCode
            // 
            this.lciTaskCode.Control = this.cboTaskCode;
            this.lciTaskCode.Location = new System.Drawing.Point(0, 82);
            this.lciTaskCode.Name = "lciTaskCode";
            this.lciTaskCode.Size = new System.Drawing.Size(590, 24);
            this.lciTaskCode.Text = "Task";
            this.lciTaskCode.TextSize = new System.Drawing.Size(104, 13);
            // 
            // lciSubject
            // 
            this.lciSubject.Control = this.txtSubject;
            this.lciSubject.Location = new System.Drawing.Point(0, 106);
            this.lciSubject.Name = "lciSubject";
            this.lciSubject.Size = new System.Drawing.Size(590, 24);
            this.lciSubject.Text = "Subject";
            this.lciSubject.TextSize = new System.Drawing.Size(104, 13);
            // 
            // lciNotes
            // 
            this.lciNotes.Control = this.memNotes;
            this.lciNotes.Location = new System.Drawing.Point(0, 130);
            this.lciNotes.Name = "lciNotes";
            this.lciNotes.Size = new System.Drawing.Size(590, 130);
            this.lciNotes.Text = "Task notes";
            this.lciNotes.TextLocation = DevExpress.Utils.Locations.Top;
            this.lciNotes.TextSize = new System.Drawing.Size(104, 13);
            // 
            // lciResponse
            // 
            this.lciResponse.Control = this.tglResponse;
            this.lciResponse.Location = new System.Drawing.Point(0, 260);
            this.lciResponse.Name = "lciResponse";
            this.lciResponse.Size = new System.Drawing.Size(590, 24);
            this.lciResponse.Text = "Reply needed";
            this.lciResponse.TextSize = new System.Drawing.Size(104, 13);
            // 
            // lciDueDays
            // 
            this.lciDueDays.Control = this.spnDueDays;
            this.lciDueDays.Location = new System.Drawing.Point(0, 284);
            this.lciDueDays.Name = "lciDueDays";
            this.lciDueDays.Size = new System.Drawing.Size(590, 24);
            this.lciDueDays.Text = "Due after (days)";
            this.lciDueDays.TextSize = new System.Drawing.Size(104, 13);
            // 
            // lcgSchedule
            // 
            this.lcgSchedule.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciRepeat,
            this.lciWeekday,
            this.lciMonthDay,
            this.lciNext,
            this.lciActive});
            this.lcgSchedule.Location = new System.Drawing.Point(0, 308);
            this.lcgSchedule.Name = "lcgSchedule";
            this.lcgSchedule.Size = new System.Drawing.Size(590, 173);
            this.lcgSchedule.Text = "Schedule";
            // 
            // lciRepeat
            // 
            this.lciRepeat.Control = this.cboRepeat;
            this.lciRepeat.Location = new System.Drawing.Point(0, 0);
            this.lciRepeat.Name = "lciRepeat";
            this.lciRepeat.Size = new System.Drawing.Size(566, 24);
            this.lciRepeat.Text = "Create a task";
            this.lciRepeat.TextSize = new System.Drawing.Size(104, 13);
            // 
            // lciWeekday
            // 
            this.lciWeekday.Control = this.cboWeekday;
            this.lciWeekday.Location = new System.Drawing.Point(0, 24);
            this.lciWeekday.Name = "lciWeekday";
            this.lciWeekday.Size = new System.Drawing.Size(566, 24);
            this.lciWeekday.Text = "On";
            this.lciWeekday.TextSize = new System.Drawing.Size(104, 13);
            // 
            // lciMonthDay
            // 
            this.lciMonthDay.Control = this.spnMonthDay;
            this.lciMonthDay.Location = new System.Drawing.Point(0, 48);
            this.lciMonthDay.Name = "lciMonthDay";
            this.lciMonthDay.Size = new System.Drawing.Size(566, 24);
            this.lciMonthDay.Text = "On day";
            this.lciMonthDay.TextSize = new System.Drawing.Size(104, 13);
            // 
            // lciNext
            // 
            this.lciNext.Control = this.lblNext;
            this.lciNext.Location = new System.Drawing.Point(0, 72);
            this.lciNext.Name = "lciNext";
            this.lciNext.Size = new System.Drawing.Size(566, 30);
            this.lciNext.TextVisible = false;
            // 
            // lciActive
            // 
            this.lciActive.Control = this.chkActive;
            this.lciActive.Location = new System.Drawing.Point(0, 102);
            this.lciActive.Name = "lciActive";
            this.lciActive.Size = new System.Drawing.Size(566, 24);
            this.lciActive.TextVisible = false;
            // 
            // lciShared
            // 
            this.lciShared.Control = this.chkShared;
            this.lciShared.Location = new System.Drawing.Point(0, 481);
            this.lciShared.Name = "lciShared";
            this.lciShared.Size = new System.Drawing.Size(590, 71);
            this.lciShared.TextVisible = false;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnUse);
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 572);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(1000, 48);
            this.pnlButtons.TabIndex = 1;
            // 
            // btnUse
            // 
            this.btnUse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnUse.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnUse.Location = new System.Drawing.Point(626, 9);
            this.btnUse.Name = "btnUse";
            this.btnUse.Size = new System.Drawing.Size(150, 30);
            this.btnUse.TabIndex = 0;
            this.btnUse.Text = "Use this template";
            this.btnUse.Click += new System.EventHandler(this.btnUse_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSave.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnSave.Location = new System.Drawing.Point(782, 9);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(110, 30);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(898, 9);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 30);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmTaskTemplates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(1000, 620);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.pnlButtons);
            this.MinimumSize = new System.Drawing.Size(860, 560);
            this.Name = "frmTaskTemplates";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Task templates";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTaskTemplates_FormClosing);
            this.Load += new System.EventHandler(this.frmTaskTemplates_Load);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain.Panel1)).EndInit();
            this.splitMain.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain.Panel2)).EndInit();
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridTemplates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewTemplates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlListButtons)).EndInit();
            this.pnlListButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tokTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTaskCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memNotes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tglResponse.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnDueDays.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboRepeat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboWeekday.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnMonthDay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkActive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShared.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutRoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciReadOnly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciOwner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTaskCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSubject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciResponse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDueDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgSchedule)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciRepeat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciWeekday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciMonthDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciActive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciShared)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutEditor)).EndInit();
            this.layoutEditor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlButtons)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SplitContainerControl splitMain;
        private DevExpress.XtraGrid.GridControl gridTemplates;
        private DevExpress.XtraGrid.Views.Grid.GridView viewTemplates;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colRepeat;
        private DevExpress.XtraGrid.Columns.GridColumn colNextRun;
        private DevExpress.XtraGrid.Columns.GridColumn colOwner;
        private DevExpress.XtraGrid.Columns.GridColumn colId;
        private DevExpress.XtraEditors.PanelControl pnlListButtons;
        private DevExpress.XtraEditors.SimpleButton btnDelete;
        private DevExpress.XtraEditors.SimpleButton btnNewTemplate;
        private DevExpress.XtraLayout.LayoutControl layoutEditor;
        private DevExpress.XtraEditors.LabelControl lblReadOnly;
        private DevExpress.XtraEditors.LabelControl lblOwner;
        private DevExpress.XtraEditors.TextEdit txtName;
        private DevExpress.XtraEditors.TokenEdit tokTo;
        private DevExpress.XtraEditors.ComboBoxEdit cboTaskCode;
        private DevExpress.XtraEditors.TextEdit txtSubject;
        private DevExpress.XtraEditors.MemoEdit memNotes;
        private DevExpress.XtraEditors.ToggleSwitch tglResponse;
        private DevExpress.XtraEditors.SpinEdit spnDueDays;
        private DevExpress.XtraEditors.ComboBoxEdit cboRepeat;
        private DevExpress.XtraEditors.ComboBoxEdit cboWeekday;
        private DevExpress.XtraEditors.SpinEdit spnMonthDay;
        private DevExpress.XtraEditors.LabelControl lblNext;
        private DevExpress.XtraEditors.CheckEdit chkActive;
        private DevExpress.XtraEditors.CheckEdit chkShared;
        private DevExpress.XtraLayout.LayoutControlGroup layoutRoot;
        private DevExpress.XtraLayout.LayoutControlItem lciReadOnly;
        private DevExpress.XtraLayout.LayoutControlItem lciOwner;
        private DevExpress.XtraLayout.LayoutControlItem lciName;
        private DevExpress.XtraLayout.LayoutControlItem lciTo;
        private DevExpress.XtraLayout.LayoutControlItem lciTaskCode;
        private DevExpress.XtraLayout.LayoutControlItem lciSubject;
        private DevExpress.XtraLayout.LayoutControlItem lciNotes;
        private DevExpress.XtraLayout.LayoutControlItem lciResponse;
        private DevExpress.XtraLayout.LayoutControlItem lciDueDays;
        private DevExpress.XtraLayout.LayoutControlGroup lcgSchedule;
        private DevExpress.XtraLayout.LayoutControlItem lciRepeat;
        private DevExpress.XtraLayout.LayoutControlItem lciWeekday;
        private DevExpress.XtraLayout.LayoutControlItem lciMonthDay;
        private DevExpress.XtraLayout.LayoutControlItem lciNext;
        private DevExpress.XtraLayout.LayoutControlItem lciActive;
        private DevExpress.XtraLayout.LayoutControlItem lciShared;
        private DevExpress.XtraEditors.PanelControl pnlButtons;
        private DevExpress.XtraEditors.SimpleButton btnUse;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.SimpleButton btnClose;
    }
}
