using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace PriteMex
{
    partial class frmTaskDashboard
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing) { if (disposing && (components != null)) components.Dispose(); base.Dispose(disposing); }

        private void InitializeComponent()
        {
            DevExpress.XtraCharts.XYDiagram xyDiagram2 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.Series series2 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.StackedBarSeriesView stackedBarSeriesView2 = new DevExpress.XtraCharts.StackedBarSeriesView();
            DevExpress.XtraCharts.Series series3 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.StackedBarSeriesView stackedBarSeriesView3 = new DevExpress.XtraCharts.StackedBarSeriesView();
            DevExpress.XtraCharts.ChartTitle chartTitle2 = new DevExpress.XtraCharts.ChartTitle();
            DevExpress.XtraCharts.XYDiagram xyDiagram3 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.Series series4 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.SideBySideBarSeriesView sideBySideBarSeriesView2 = new DevExpress.XtraCharts.SideBySideBarSeriesView();
            DevExpress.XtraCharts.Series series5 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.SideBySideBarSeriesView sideBySideBarSeriesView3 = new DevExpress.XtraCharts.SideBySideBarSeriesView();
            DevExpress.XtraCharts.ChartTitle chartTitle3 = new DevExpress.XtraCharts.ChartTitle();
            this.pnlHeader = new DevExpress.XtraEditors.PanelControl();
            this.btnRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.cboPeriod = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblUpdated = new DevExpress.XtraEditors.LabelControl();
            this.lblTitle = new DevExpress.XtraEditors.LabelControl();
            this.tblTiles = new System.Windows.Forms.TableLayoutPanel();
            this.pnlOpen = new DevExpress.XtraEditors.PanelControl();
            this.lblOpenCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblOpenValue = new DevExpress.XtraEditors.LabelControl();
            this.pnlOverdue = new DevExpress.XtraEditors.PanelControl();
            this.lblOverdueCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblOverdueValue = new DevExpress.XtraEditors.LabelControl();
            this.pnlUnread = new DevExpress.XtraEditors.PanelControl();
            this.lblUnreadCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblUnreadValue = new DevExpress.XtraEditors.LabelControl();
            this.pnlAvg = new DevExpress.XtraEditors.PanelControl();
            this.lblAvgCaption = new DevExpress.XtraEditors.LabelControl();
            this.lblAvgValue = new DevExpress.XtraEditors.LabelControl();
            this.splitMain = new DevExpress.XtraEditors.SplitContainerControl();
            this.splitCharts = new DevExpress.XtraEditors.SplitContainerControl();
            this.chartPeople = new DevExpress.XtraCharts.ChartControl();
            this.chartTrend = new DevExpress.XtraCharts.ChartControl();
            this.gridStuck = new DevExpress.XtraGrid.GridControl();
            this.viewStuck = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSubject = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colWaitingOn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFrom = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDays = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTarget = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDocument = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.pnlHeader)).BeginInit();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboPeriod.Properties)).BeginInit();
            this.tblTiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlOpen)).BeginInit();
            this.pnlOpen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlOverdue)).BeginInit();
            this.pnlOverdue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlUnread)).BeginInit();
            this.pnlUnread.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlAvg)).BeginInit();
            this.pnlAvg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain.Panel1)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain.Panel2)).BeginInit();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitCharts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitCharts.Panel1)).BeginInit();
            this.splitCharts.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitCharts.Panel2)).BeginInit();
            this.splitCharts.Panel2.SuspendLayout();
            this.splitCharts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartPeople)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartTrend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridStuck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewStuck)).BeginInit();
            this.SuspendLayout();
            //
            // pnlHeader
            //
            this.pnlHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlHeader.Controls.Add(this.cboPeriod);
            this.pnlHeader.Controls.Add(this.btnRefresh);
            this.pnlHeader.Controls.Add(this.lblUpdated);
            this.pnlHeader.Controls.Add(this.lblTitle);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(12, 12);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(1176, 58);
            this.pnlHeader.TabIndex = 0;
            //
            // btnRefresh
            //
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnRefresh.Location = new System.Drawing.Point(1066, 12);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(110, 30);
            this.btnRefresh.TabIndex = 0;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            //
            // cboPeriod
            //
            this.cboPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboPeriod.EditValue = "Active in the last 90 days";
            this.cboPeriod.Location = new System.Drawing.Point(850, 16);
            this.cboPeriod.Name = "cboPeriod";
            this.cboPeriod.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboPeriod.Properties.Items.AddRange(new object[] {
            "Active in the last 30 days",
            "Active in the last 90 days",
            "Active in the last year",
            "All open tasks"});
            this.cboPeriod.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboPeriod.Size = new System.Drawing.Size(200, 22);
            this.cboPeriod.TabIndex = 3;
            this.cboPeriod.ToolTip = "Leave out tasks nobody has replied to within this period";
            this.cboPeriod.SelectedIndexChanged += new System.EventHandler(this.cboPeriod_SelectedIndexChanged);
            //
            // lblUpdated
            //
            this.lblUpdated.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblUpdated.Appearance.Options.UseForeColor = true;
            this.lblUpdated.Location = new System.Drawing.Point(2, 38);
            this.lblUpdated.Name = "lblUpdated";
            this.lblUpdated.Size = new System.Drawing.Size(50, 15);
            this.lblUpdated.TabIndex = 1;
            this.lblUpdated.Text = "Loading…";
            //
            // lblTitle
            //
            this.lblTitle.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 16F);
            this.lblTitle.Appearance.Options.UseFont = true;
            this.lblTitle.Location = new System.Drawing.Point(0, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(145, 30);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "Team workload";
            //
            // tblTiles
            //
            this.tblTiles.ColumnCount = 4;
            this.tblTiles.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblTiles.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblTiles.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblTiles.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblTiles.Controls.Add(this.pnlOpen, 0, 0);
            this.tblTiles.Controls.Add(this.pnlOverdue, 1, 0);
            this.tblTiles.Controls.Add(this.pnlUnread, 2, 0);
            this.tblTiles.Controls.Add(this.pnlAvg, 3, 0);
            this.tblTiles.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblTiles.Location = new System.Drawing.Point(12, 70);
            this.tblTiles.Name = "tblTiles";
            this.tblTiles.RowCount = 1;
            this.tblTiles.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblTiles.Size = new System.Drawing.Size(1176, 96);
            this.tblTiles.TabIndex = 1;
            //
            // pnlOpen
            //
            this.pnlOpen.Controls.Add(this.lblOpenCaption);
            this.pnlOpen.Controls.Add(this.lblOpenValue);
            this.pnlOpen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOpen.Location = new System.Drawing.Point(3, 3);
            this.pnlOpen.Name = "pnlOpen";
            this.pnlOpen.Padding = new System.Windows.Forms.Padding(12, 8, 12, 8);
            this.pnlOpen.Size = new System.Drawing.Size(288, 90);
            this.pnlOpen.TabIndex = 0;
            //
            // lblOpenCaption
            //
            this.lblOpenCaption.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblOpenCaption.Appearance.Options.UseForeColor = true;
            this.lblOpenCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblOpenCaption.Location = new System.Drawing.Point(14, 54);
            this.lblOpenCaption.Name = "lblOpenCaption";
            this.lblOpenCaption.Size = new System.Drawing.Size(185, 15);
            this.lblOpenCaption.TabIndex = 1;
            this.lblOpenCaption.Text = "Open tasks waiting on someone";
            //
            // lblOpenValue
            //
            this.lblOpenValue.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 24F);
            this.lblOpenValue.Appearance.Options.UseFont = true;
            this.lblOpenValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblOpenValue.Location = new System.Drawing.Point(14, 10);
            this.lblOpenValue.Name = "lblOpenValue";
            this.lblOpenValue.Size = new System.Drawing.Size(16, 44);
            this.lblOpenValue.TabIndex = 0;
            this.lblOpenValue.Text = "–";
            //
            // pnlOverdue
            //
            this.pnlOverdue.Controls.Add(this.lblOverdueCaption);
            this.pnlOverdue.Controls.Add(this.lblOverdueValue);
            this.pnlOverdue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOverdue.Location = new System.Drawing.Point(297, 3);
            this.pnlOverdue.Name = "pnlOverdue";
            this.pnlOverdue.Padding = new System.Windows.Forms.Padding(12, 8, 12, 8);
            this.pnlOverdue.Size = new System.Drawing.Size(288, 90);
            this.pnlOverdue.TabIndex = 1;
            //
            // lblOverdueCaption
            //
            this.lblOverdueCaption.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblOverdueCaption.Appearance.Options.UseForeColor = true;
            this.lblOverdueCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblOverdueCaption.Location = new System.Drawing.Point(14, 54);
            this.lblOverdueCaption.Name = "lblOverdueCaption";
            this.lblOverdueCaption.Size = new System.Drawing.Size(160, 15);
            this.lblOverdueCaption.TabIndex = 1;
            this.lblOverdueCaption.Text = "Overdue, waiting on a reply";
            //
            // lblOverdueValue
            //
            this.lblOverdueValue.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 24F);
            this.lblOverdueValue.Appearance.Options.UseFont = true;
            this.lblOverdueValue.Appearance.Options.UseForeColor = true;
            this.lblOverdueValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblOverdueValue.Location = new System.Drawing.Point(14, 10);
            this.lblOverdueValue.Name = "lblOverdueValue";
            this.lblOverdueValue.Size = new System.Drawing.Size(16, 44);
            this.lblOverdueValue.TabIndex = 0;
            this.lblOverdueValue.Text = "–";
            //
            // pnlUnread
            //
            this.pnlUnread.Controls.Add(this.lblUnreadCaption);
            this.pnlUnread.Controls.Add(this.lblUnreadValue);
            this.pnlUnread.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlUnread.Location = new System.Drawing.Point(591, 3);
            this.pnlUnread.Name = "pnlUnread";
            this.pnlUnread.Padding = new System.Windows.Forms.Padding(12, 8, 12, 8);
            this.pnlUnread.Size = new System.Drawing.Size(288, 90);
            this.pnlUnread.TabIndex = 2;
            //
            // lblUnreadCaption
            //
            this.lblUnreadCaption.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblUnreadCaption.Appearance.Options.UseForeColor = true;
            this.lblUnreadCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblUnreadCaption.Location = new System.Drawing.Point(14, 54);
            this.lblUnreadCaption.Name = "lblUnreadCaption";
            this.lblUnreadCaption.Size = new System.Drawing.Size(130, 15);
            this.lblUnreadCaption.TabIndex = 1;
            this.lblUnreadCaption.Text = "Not opened yet";
            //
            // lblUnreadValue
            //
            this.lblUnreadValue.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 24F);
            this.lblUnreadValue.Appearance.Options.UseFont = true;
            this.lblUnreadValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblUnreadValue.Location = new System.Drawing.Point(14, 10);
            this.lblUnreadValue.Name = "lblUnreadValue";
            this.lblUnreadValue.Size = new System.Drawing.Size(16, 44);
            this.lblUnreadValue.TabIndex = 0;
            this.lblUnreadValue.Text = "–";
            //
            // pnlAvg
            //
            this.pnlAvg.Controls.Add(this.lblAvgCaption);
            this.pnlAvg.Controls.Add(this.lblAvgValue);
            this.pnlAvg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAvg.Location = new System.Drawing.Point(885, 3);
            this.pnlAvg.Name = "pnlAvg";
            this.pnlAvg.Padding = new System.Windows.Forms.Padding(12, 8, 12, 8);
            this.pnlAvg.Size = new System.Drawing.Size(288, 90);
            this.pnlAvg.TabIndex = 3;
            //
            // lblAvgCaption
            //
            this.lblAvgCaption.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblAvgCaption.Appearance.Options.UseForeColor = true;
            this.lblAvgCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAvgCaption.Location = new System.Drawing.Point(14, 54);
            this.lblAvgCaption.Name = "lblAvgCaption";
            this.lblAvgCaption.Size = new System.Drawing.Size(140, 15);
            this.lblAvgCaption.TabIndex = 1;
            this.lblAvgCaption.Text = "Average time to complete";
            //
            // lblAvgValue
            //
            this.lblAvgValue.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 24F);
            this.lblAvgValue.Appearance.Options.UseFont = true;
            this.lblAvgValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAvgValue.Location = new System.Drawing.Point(14, 10);
            this.lblAvgValue.Name = "lblAvgValue";
            this.lblAvgValue.Size = new System.Drawing.Size(16, 44);
            this.lblAvgValue.TabIndex = 0;
            this.lblAvgValue.Text = "–";
            //
            // splitMain
            //
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Horizontal = false;
            this.splitMain.Location = new System.Drawing.Point(12, 166);
            this.splitMain.Name = "splitMain";
            //
            // splitMain.Panel1 - the charts
            //
            this.splitMain.Panel1.Controls.Add(this.splitCharts);
            this.splitMain.Panel1.Text = "Panel1";
            //
            // splitMain.Panel2 - the work that is stuck
            //
            this.splitMain.Panel2.Controls.Add(this.gridStuck);
            this.splitMain.Panel2.Text = "Panel2";
            this.splitMain.Size = new System.Drawing.Size(1176, 622);
            this.splitMain.SplitterPosition = 330;
            this.splitMain.TabIndex = 2;
            //
            // splitCharts
            //
            this.splitCharts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitCharts.Location = new System.Drawing.Point(0, 0);
            this.splitCharts.Name = "splitCharts";
            this.splitCharts.Panel1.Controls.Add(this.chartPeople);
            this.splitCharts.Panel1.Text = "Panel1";
            this.splitCharts.Panel2.Controls.Add(this.chartTrend);
            this.splitCharts.Panel2.Text = "Panel2";
            this.splitCharts.Size = new System.Drawing.Size(1176, 330);
            this.splitCharts.SplitterPosition = 600;
            this.splitCharts.TabIndex = 0;
            //
            // chartPeople
            //
            xyDiagram2.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram2.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram2.Rotated = true;
            ((DevExpress.XtraCharts.ScaleGridOptionsBase)(xyDiagram2.AxisX.QualitativeScaleOptions)).AutoGrid = false;
            xyDiagram2.AxisX.Label.ResolveOverlappingOptions.AllowHide = false;
            xyDiagram2.AxisX.Label.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.chartPeople.Diagram = xyDiagram2;
            this.chartPeople.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartPeople.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Right;
            this.chartPeople.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.TopOutside;
            this.chartPeople.Legend.Direction = DevExpress.XtraCharts.LegendDirection.LeftToRight;
            this.chartPeople.Location = new System.Drawing.Point(0, 0);
            this.chartPeople.Name = "chartPeople";
            series2.ArgumentDataMember = "Person";
            series2.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Qualitative;
            series2.Name = "On time";
            series2.ValueDataMembersSerializable = "OnTime";
            stackedBarSeriesView2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(212)))));
            series2.View = stackedBarSeriesView2;
            series3.ArgumentDataMember = "Person";
            series3.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Qualitative;
            series3.Name = "Overdue";
            series3.ValueDataMembersSerializable = "Overdue";
            stackedBarSeriesView3.Color = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(52)))), ((int)(((byte)(56)))));
            series3.View = stackedBarSeriesView3;
            this.chartPeople.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
        series2,
        series3};
            this.chartPeople.Size = new System.Drawing.Size(600, 330);
            this.chartPeople.TabIndex = 0;
            chartTitle2.Alignment = System.Drawing.StringAlignment.Near;
            chartTitle2.Font = new System.Drawing.Font("Segoe UI Semibold", 11F);
            chartTitle2.Text = "Waiting on each person";
            this.chartPeople.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
        chartTitle2});
            //
            // chartTrend
            //
            xyDiagram3.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram3.AxisY.VisibleInPanesSerializable = "-1";
            this.chartTrend.Diagram = xyDiagram3;
            this.chartTrend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartTrend.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Right;
            this.chartTrend.Legend.AlignmentVertical = DevExpress.XtraCharts.LegendAlignmentVertical.TopOutside;
            this.chartTrend.Legend.Direction = DevExpress.XtraCharts.LegendDirection.LeftToRight;
            this.chartTrend.Location = new System.Drawing.Point(0, 0);
            this.chartTrend.Name = "chartTrend";
            series4.ArgumentDataMember = "Week";
            series4.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Qualitative;
            series4.Name = "Created";
            series4.ValueDataMembersSerializable = "Created";
            sideBySideBarSeriesView2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(212)))));
            series4.View = sideBySideBarSeriesView2;
            series5.ArgumentDataMember = "Week";
            series5.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Qualitative;
            series5.Name = "Completed";
            series5.ValueDataMembersSerializable = "Completed";
            sideBySideBarSeriesView3.Color = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(124)))), ((int)(((byte)(16)))));
            series5.View = sideBySideBarSeriesView3;
            this.chartTrend.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
        series4,
        series5};
            this.chartTrend.Size = new System.Drawing.Size(566, 330);
            this.chartTrend.TabIndex = 0;
            chartTitle3.Alignment = System.Drawing.StringAlignment.Near;
            chartTitle3.Font = new System.Drawing.Font("Segoe UI Semibold", 11F);
            chartTitle3.Text = "Tasks created and completed per week";
            this.chartTrend.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
        chartTitle3});
            //
            // gridStuck
            //
            this.gridStuck.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridStuck.Location = new System.Drawing.Point(0, 0);
            this.gridStuck.MainView = this.viewStuck;
            this.gridStuck.Name = "gridStuck";
            this.gridStuck.Size = new System.Drawing.Size(1176, 282);
            this.gridStuck.TabIndex = 0;
            this.gridStuck.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
        this.viewStuck});
            //
            // viewStuck
            //
            this.viewStuck.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSubject,
            this.colWaitingOn,
            this.colFrom,
            this.colDays,
            this.colTarget,
            this.colDocument});
            this.viewStuck.GridControl = this.gridStuck;
            this.viewStuck.Name = "viewStuck";
            this.viewStuck.OptionsBehavior.Editable = false;
            this.viewStuck.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.viewStuck.OptionsView.ShowGroupPanel = false;
            this.viewStuck.OptionsView.ShowIndicator = false;
            this.viewStuck.OptionsView.ShowViewCaption = true;
            this.viewStuck.ViewCaption = "Waiting the longest for a reply (double-click to open)";
            this.viewStuck.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.viewStuck_RowCellStyle);
            this.viewStuck.DoubleClick += new System.EventHandler(this.viewStuck_DoubleClick);
            //
            // colSubject
            //
            this.colSubject.Caption = "Task";
            this.colSubject.FieldName = "Subject";
            this.colSubject.Name = "colSubject";
            this.colSubject.Visible = true;
            this.colSubject.VisibleIndex = 0;
            this.colSubject.Width = 380;
            //
            // colWaitingOn
            //
            this.colWaitingOn.Caption = "Waiting on";
            this.colWaitingOn.FieldName = "WaitingOn";
            this.colWaitingOn.Name = "colWaitingOn";
            this.colWaitingOn.Visible = true;
            this.colWaitingOn.VisibleIndex = 1;
            this.colWaitingOn.Width = 130;
            //
            // colFrom
            //
            this.colFrom.Caption = "Other person";
            this.colFrom.FieldName = "From";
            this.colFrom.Name = "colFrom";
            this.colFrom.Visible = true;
            this.colFrom.VisibleIndex = 2;
            this.colFrom.Width = 130;
            //
            // colDays
            //
            this.colDays.Caption = "Days waiting";
            this.colDays.FieldName = "DaysWaiting";
            this.colDays.Name = "colDays";
            this.colDays.Visible = true;
            this.colDays.VisibleIndex = 3;
            this.colDays.Width = 90;
            //
            // colTarget
            //
            this.colTarget.Caption = "Target date";
            this.colTarget.DisplayFormat.FormatString = "d";
            this.colTarget.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colTarget.FieldName = "TargetDate";
            this.colTarget.Name = "colTarget";
            this.colTarget.Visible = true;
            this.colTarget.VisibleIndex = 4;
            this.colTarget.Width = 100;
            //
            // colDocument
            //
            this.colDocument.Caption = "Document";
            this.colDocument.FieldName = "Document";
            this.colDocument.Name = "colDocument";
            this.colDocument.Visible = true;
            this.colDocument.VisibleIndex = 5;
            this.colDocument.Width = 160;
            //
            // frmTaskDashboard
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 800);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.tblTiles);
            this.Controls.Add(this.pnlHeader);
            this.MinimumSize = new System.Drawing.Size(900, 600);
            this.Name = "frmTaskDashboard";
            this.Padding = new System.Windows.Forms.Padding(12);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Team workload";
            this.Load += new System.EventHandler(this.frmTaskDashboard_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cboPeriod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlHeader)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.tblTiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlOpen)).EndInit();
            this.pnlOpen.ResumeLayout(false);
            this.pnlOpen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlOverdue)).EndInit();
            this.pnlOverdue.ResumeLayout(false);
            this.pnlOverdue.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlUnread)).EndInit();
            this.pnlUnread.ResumeLayout(false);
            this.pnlUnread.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlAvg)).EndInit();
            this.pnlAvg.ResumeLayout(false);
            this.pnlAvg.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain.Panel1)).EndInit();
            this.splitMain.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain.Panel2)).EndInit();
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitCharts.Panel1)).EndInit();
            this.splitCharts.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitCharts.Panel2)).EndInit();
            this.splitCharts.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitCharts)).EndInit();
            this.splitCharts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartPeople)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartTrend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridStuck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewStuck)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.PanelControl pnlHeader;
        private DevExpress.XtraEditors.SimpleButton btnRefresh;
        private DevExpress.XtraEditors.ComboBoxEdit cboPeriod;
        private DevExpress.XtraEditors.LabelControl lblUpdated;
        private DevExpress.XtraEditors.LabelControl lblTitle;

        private System.Windows.Forms.TableLayoutPanel tblTiles;
        private DevExpress.XtraEditors.PanelControl pnlOpen;
        private DevExpress.XtraEditors.LabelControl lblOpenCaption;
        private DevExpress.XtraEditors.LabelControl lblOpenValue;
        private DevExpress.XtraEditors.PanelControl pnlOverdue;
        private DevExpress.XtraEditors.LabelControl lblOverdueCaption;
        private DevExpress.XtraEditors.LabelControl lblOverdueValue;
        private DevExpress.XtraEditors.PanelControl pnlUnread;
        private DevExpress.XtraEditors.LabelControl lblUnreadCaption;
        private DevExpress.XtraEditors.LabelControl lblUnreadValue;
        private DevExpress.XtraEditors.PanelControl pnlAvg;
        private DevExpress.XtraEditors.LabelControl lblAvgCaption;
        private DevExpress.XtraEditors.LabelControl lblAvgValue;

        private DevExpress.XtraEditors.SplitContainerControl splitMain;
        private DevExpress.XtraEditors.SplitContainerControl splitCharts;
        private DevExpress.XtraCharts.ChartControl chartPeople;
        private DevExpress.XtraCharts.ChartControl chartTrend;

        private DevExpress.XtraGrid.GridControl gridStuck;
        private DevExpress.XtraGrid.Views.Grid.GridView viewStuck;
        private GridColumn colSubject;
        private GridColumn colWaitingOn;
        private GridColumn colFrom;
        private GridColumn colDays;
        private GridColumn colTarget;
        private GridColumn colDocument;
    }
}
