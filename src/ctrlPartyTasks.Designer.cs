using PriteMex.Data;

namespace PriteMex
{
    partial class ctrlPartyTasks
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlTop = new DevExpress.XtraEditors.PanelControl();
            this.chkOpenOnly = new DevExpress.XtraEditors.CheckEdit();
            this.btnRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.btnNew = new DevExpress.XtraEditors.SimpleButton();
            this.lblSummary = new DevExpress.XtraEditors.LabelControl();
            this.splitTimeline = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridTimeline = new DevExpress.XtraGrid.GridControl();
            this.viewTimeline = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colState = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riState = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.svgStateIcons = new DevExpress.Utils.SvgImageCollection(this.components);
            this.colMonth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCreated = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSubject = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFrom = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTarget = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDocument = new DevExpress.XtraGrid.Columns.GridColumn();
            this.memDetail = new DevExpress.XtraEditors.MemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlTop)).BeginInit();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkOpenOnly.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitTimeline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitTimeline.Panel1)).BeginInit();
            this.splitTimeline.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitTimeline.Panel2)).BeginInit();
            this.splitTimeline.Panel2.SuspendLayout();
            this.splitTimeline.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTimeline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewTimeline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.svgStateIcons)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memDetail.Properties)).BeginInit();
            this.SuspendLayout();

            this.pnlTop.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlTop.Controls.Add(this.chkOpenOnly);
            this.pnlTop.Controls.Add(this.btnRefresh);
            this.pnlTop.Controls.Add(this.btnNew);
            this.pnlTop.Controls.Add(this.lblSummary);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(660, 40);
            this.pnlTop.TabIndex = 0;

            this.chkOpenOnly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkOpenOnly.Location = new System.Drawing.Point(318, 10);
            this.chkOpenOnly.Name = "chkOpenOnly";
            this.chkOpenOnly.Properties.Caption = "Open tasks only";
            this.chkOpenOnly.Size = new System.Drawing.Size(120, 20);
            this.chkOpenOnly.TabIndex = 1;
            this.chkOpenOnly.CheckedChanged += new System.EventHandler(this.chkOpenOnly_CheckedChanged);

            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnRefresh.Location = new System.Drawing.Point(444, 6);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(96, 28);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNew.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnNew.Location = new System.Drawing.Point(546, 6);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(108, 28);
            this.btnNew.TabIndex = 3;
            this.btnNew.Text = "New task";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);

            this.lblSummary.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.lblSummary.Appearance.Options.UseFont = true;
            this.lblSummary.Location = new System.Drawing.Point(6, 11);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size(80, 17);
            this.lblSummary.TabIndex = 0;
            this.lblSummary.Text = "Loading tasks…";

            this.splitTimeline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitTimeline.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitTimeline.Horizontal = false;
            this.splitTimeline.Location = new System.Drawing.Point(0, 40);
            this.splitTimeline.Name = "splitTimeline";
            this.splitTimeline.Panel1.Controls.Add(this.gridTimeline);
            this.splitTimeline.Panel1.Text = "Panel1";
            this.splitTimeline.Panel2.Controls.Add(this.memDetail);
            this.splitTimeline.Panel2.Text = "Panel2";
            this.splitTimeline.Size = new System.Drawing.Size(660, 380);
            this.splitTimeline.SplitterPosition = 130;
            this.splitTimeline.TabIndex = 1;

            this.gridTimeline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridTimeline.Location = new System.Drawing.Point(0, 0);
            this.gridTimeline.MainView = this.viewTimeline;
            this.gridTimeline.Name = "gridTimeline";
            this.gridTimeline.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { this.riState });
            this.gridTimeline.Size = new System.Drawing.Size(660, 240);
            this.gridTimeline.TabIndex = 0;
            this.gridTimeline.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.viewTimeline });

            this.viewTimeline.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.colState, this.colMonth, this.colCreated, this.colSubject, this.colFrom, this.colTo, this.colStatus, this.colTarget, this.colDocument });
            this.viewTimeline.GridControl = this.gridTimeline;
            this.viewTimeline.GroupCount = 1;
            this.viewTimeline.GroupFormat = "{1}";
            this.viewTimeline.Name = "viewTimeline";
            this.viewTimeline.OptionsBehavior.AutoExpandAllGroups = true;
            this.viewTimeline.OptionsBehavior.Editable = false;
            this.viewTimeline.OptionsBehavior.ReadOnly = true;
            this.viewTimeline.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.viewTimeline.OptionsView.ShowGroupPanel = false;
            this.viewTimeline.OptionsView.ShowIndicator = false;
            this.viewTimeline.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] { new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colMonth, DevExpress.Data.ColumnSortOrder.Descending), new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colCreated, DevExpress.Data.ColumnSortOrder.Descending) });
            this.viewTimeline.DoubleClick += new System.EventHandler(this.viewTimeline_DoubleClick);
            this.viewTimeline.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.viewTimeline_FocusedRowChanged);
            this.viewTimeline.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.viewTimeline_RowCellStyle);

            this.colState.Caption = " ";
            this.colState.ColumnEdit = this.riState;
            this.colState.FieldName = "State";
            this.colState.MaxWidth = 26;
            this.colState.MinWidth = 26;
            this.colState.Name = "colState";
            this.colState.OptionsColumn.ShowCaption = false;
            this.colState.Visible = true;
            this.colState.VisibleIndex = 0;
            this.colState.Width = 26;
            this.riState.AutoHeight = false;
            this.riState.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.riState.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("New", 0, 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("My turn", 1, 1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Waiting", 2, 2),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Info", 3, 3),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Closed", 4, 4),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Completed", 5, 5)});
            this.riState.Name = "riState";
            this.riState.SmallImages = this.svgStateIcons;
            this.svgStateIcons.ImageSize = new System.Drawing.Size(16, 16);

            this.colMonth.Caption = "Month";
            this.colMonth.DisplayFormat.FormatString = "MMMM yyyy";
            this.colMonth.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colMonth.FieldName = "Month";
            this.colMonth.GroupFormat.FormatString = "MMMM yyyy";
            this.colMonth.GroupFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colMonth.Name = "colMonth";
            this.colMonth.Visible = true;
            this.colMonth.GroupIndex = 0;

            this.colCreated.Caption = "Created";
            this.colCreated.DisplayFormat.FormatString = "d";
            this.colCreated.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colCreated.FieldName = "Created";
            this.colCreated.Name = "colCreated";
            this.colCreated.Visible = true;
            this.colCreated.VisibleIndex = 1;
            this.colCreated.Width = 75;

            this.colSubject.Caption = "Task";
            this.colSubject.FieldName = "Subject";
            this.colSubject.Name = "colSubject";
            this.colSubject.Visible = true;
            this.colSubject.VisibleIndex = 2;
            this.colSubject.Width = 190;

            this.colFrom.Caption = "From";
            this.colFrom.FieldName = "From";
            this.colFrom.Name = "colFrom";
            this.colFrom.Visible = true;
            this.colFrom.VisibleIndex = 3;
            this.colFrom.Width = 70;

            this.colTo.Caption = "To";
            this.colTo.FieldName = "To";
            this.colTo.Name = "colTo";
            this.colTo.Visible = true;
            this.colTo.VisibleIndex = 4;
            this.colTo.Width = 90;

            this.colStatus.Caption = "Status";
            this.colStatus.FieldName = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.Visible = true;
            this.colStatus.VisibleIndex = 5;
            this.colStatus.Width = 120;

            this.colTarget.Caption = "Target";
            this.colTarget.DisplayFormat.FormatString = "d";
            this.colTarget.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colTarget.FieldName = "TargetDate";
            this.colTarget.Name = "colTarget";
            this.colTarget.Visible = true;
            this.colTarget.VisibleIndex = 6;
            this.colTarget.Width = 75;

            this.colDocument.Caption = "Document";
            this.colDocument.FieldName = "Document";
            this.colDocument.Name = "colDocument";
            this.colDocument.Visible = true;
            this.colDocument.VisibleIndex = 7;
            this.colDocument.Width = 100;

            this.memDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memDetail.Location = new System.Drawing.Point(0, 0);
            this.memDetail.Name = "memDetail";
            this.memDetail.Properties.ReadOnly = true;
            this.memDetail.Size = new System.Drawing.Size(660, 130);
            this.memDetail.TabIndex = 0;
            this.memDetail.TabStop = false;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitTimeline);
            this.Controls.Add(this.pnlTop);
            this.Name = "ctrlPartyTasks";
            this.Size = new System.Drawing.Size(660, 420);
            ((System.ComponentModel.ISupportInitialize)(this.pnlTop)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkOpenOnly.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitTimeline.Panel1)).EndInit();
            this.splitTimeline.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitTimeline.Panel2)).EndInit();
            this.splitTimeline.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitTimeline)).EndInit();
            this.splitTimeline.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridTimeline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewTimeline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.svgStateIcons)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memDetail.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl pnlTop;
        private DevExpress.XtraEditors.LabelControl lblSummary;
        private DevExpress.XtraEditors.SimpleButton btnNew;
        private DevExpress.XtraEditors.SimpleButton btnRefresh;
        private DevExpress.XtraEditors.CheckEdit chkOpenOnly;
        private DevExpress.XtraEditors.SplitContainerControl splitTimeline;
        private DevExpress.XtraGrid.GridControl gridTimeline;
        private DevExpress.XtraGrid.Views.Grid.GridView viewTimeline;
        private DevExpress.XtraGrid.Columns.GridColumn colState;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox riState;
        private DevExpress.Utils.SvgImageCollection svgStateIcons;
        private DevExpress.XtraGrid.Columns.GridColumn colMonth;
        private DevExpress.XtraGrid.Columns.GridColumn colCreated;
        private DevExpress.XtraGrid.Columns.GridColumn colSubject;
        private DevExpress.XtraGrid.Columns.GridColumn colFrom;
        private DevExpress.XtraGrid.Columns.GridColumn colTo;
        private DevExpress.XtraGrid.Columns.GridColumn colStatus;
        private DevExpress.XtraGrid.Columns.GridColumn colTarget;
        private DevExpress.XtraGrid.Columns.GridColumn colDocument;
        private DevExpress.XtraEditors.MemoEdit memDetail;
    }
}
