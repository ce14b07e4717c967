using Jaldeto.Reports.Chart;
namespace Jaldeto.Reports.Chart
{
	partial class ChartTemplateEditor
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private Janus.Windows.UI.Tab.UITab tabStrip;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage2;
        private Janus.Windows.UI.CommandBars.UICommandManager cmdManager;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar1;
        private Janus.Windows.UI.CommandBars.UICommand CmdSave;
        private Janus.Windows.UI.CommandBars.UICommand Save1;
        private Janus.Windows.UI.CommandBars.UICommand CmdOpen;
        private Janus.Windows.UI.CommandBars.UICommand Open1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private System.Windows.Forms.TextBox txtBinding;
        private System.Windows.Forms.OpenFileDialog ofDialog;
        private Janus.Windows.UI.CommandBars.UICommand CmdChartEditor;
        private Janus.Windows.UI.CommandBars.UICommand ChartEditor1;
        private Janus.Windows.UI.CommandBars.UICommand CmdRefreshChart;
        private Janus.Windows.UI.CommandBars.UICommand RefreshChart1;
        private ChartControl chartControl;
        private Janus.Windows.UI.CommandBars.UICommand Separator1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartTemplateEditor));
            this.tabStrip = new Janus.Windows.UI.Tab.UITab();
            this.uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
            this.chartControl = new Jaldeto.Reports.Chart.ChartControl();
            this.uiTabPage2 = new Janus.Windows.UI.Tab.UITabPage();
            this.txtBinding = new System.Windows.Forms.TextBox();
            this.cmdManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.Open1 = new Janus.Windows.UI.CommandBars.UICommand("Open");
            this.Save1 = new Janus.Windows.UI.CommandBars.UICommand("Save");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.ChartEditor1 = new Janus.Windows.UI.CommandBars.UICommand("ChartEditor");
            this.RefreshChart1 = new Janus.Windows.UI.CommandBars.UICommand("RefreshChart");
            this.CmdOpen = new Janus.Windows.UI.CommandBars.UICommand("Open");
            this.CmdSave = new Janus.Windows.UI.CommandBars.UICommand("Save");
            this.CmdChartEditor = new Janus.Windows.UI.CommandBars.UICommand("ChartEditor");
            this.CmdRefreshChart = new Janus.Windows.UI.CommandBars.UICommand("RefreshChart");
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.ofDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.tabStrip)).BeginInit();
            this.tabStrip.SuspendLayout();
            this.uiTabPage1.SuspendLayout();
            this.uiTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmdManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabStrip
            // 
            this.tabStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabStrip.Location = new System.Drawing.Point(0, 28);
            this.tabStrip.Name = "tabStrip";
            this.tabStrip.Size = new System.Drawing.Size(778, 579);
            this.tabStrip.TabIndex = 0;
            this.tabStrip.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.uiTabPage1,
            this.uiTabPage2});
            this.tabStrip.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Office2003;
            // 
            // uiTabPage1
            // 
            this.uiTabPage1.Controls.Add(this.chartControl);
            this.uiTabPage1.Location = new System.Drawing.Point(1, 21);
            this.uiTabPage1.Name = "uiTabPage1";
            this.uiTabPage1.Size = new System.Drawing.Size(776, 557);
            this.uiTabPage1.TabStop = true;
            this.uiTabPage1.Text = "Chart";
            // 
            // chartControl
            // 
            this.chartControl.BackColor = System.Drawing.SystemColors.Control;
            this.chartControl.Background = ((Nevron.Standard.NBackground)(resources.GetObject("chartControl.Background")));
            this.chartControl.Charts = ((Nevron.NChart.NChartCollection)(resources.GetObject("chartControl.Charts")));
            this.chartControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartControl.InteractivityOperations = ((Nevron.NChart.NInteractivityOperationsCollection)(resources.GetObject("chartControl.InteractivityOperations")));
            this.chartControl.Labels = ((Nevron.Standard.NLabelCollection)(resources.GetObject("chartControl.Labels")));
            this.chartControl.Legends = ((Nevron.NChart.NLegendCollection)(resources.GetObject("chartControl.Legends")));
            this.chartControl.Location = new System.Drawing.Point(0, 0);
            this.chartControl.Name = "chartControl";
            this.chartControl.Settings = ((Nevron.NChart.NSettings)(resources.GetObject("chartControl.Settings")));
            this.chartControl.Size = new System.Drawing.Size(776, 557);
            this.chartControl.TabIndex = 0;
            this.chartControl.Text = "chartControl1";
            this.chartControl.Watermarks = ((Nevron.Standard.NWatermarkCollection)(resources.GetObject("chartControl.Watermarks")));
            // 
            // uiTabPage2
            // 
            this.uiTabPage2.Controls.Add(this.txtBinding);
            this.uiTabPage2.Location = new System.Drawing.Point(1, 21);
            this.uiTabPage2.Name = "uiTabPage2";
            this.uiTabPage2.Size = new System.Drawing.Size(776, 557);
            this.uiTabPage2.TabStop = true;
            this.uiTabPage2.Text = "Bindings";
            // 
            // txtBinding
            // 
            this.txtBinding.AcceptsReturn = true;
            this.txtBinding.AcceptsTab = true;
            this.txtBinding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBinding.Location = new System.Drawing.Point(0, 0);
            this.txtBinding.Multiline = true;
            this.txtBinding.Name = "txtBinding";
            this.txtBinding.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtBinding.Size = new System.Drawing.Size(776, 557);
            this.txtBinding.TabIndex = 0;
            this.txtBinding.TextChanged += new System.EventHandler(this.txtBinding_TextChanged);
            // 
            // cmdManager
            // 
            this.cmdManager.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdManager.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdManager.AllowMerge = false;
            this.cmdManager.BottomRebar = this.BottomRebar1;
            this.cmdManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
            this.cmdManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.CmdOpen,
            this.CmdSave,
            this.CmdChartEditor,
            this.CmdRefreshChart});
            this.cmdManager.ContainerControl = this;
            // 
            // 
            // 
            this.cmdManager.EditContextMenu.Key = "";
            this.cmdManager.Id = new System.Guid("11fa3d1b-a324-44e9-b692-30e1c14a44f7");
            this.cmdManager.LeftRebar = this.LeftRebar1;
            this.cmdManager.RightRebar = this.RightRebar1;
            this.cmdManager.TopRebar = this.TopRebar1;
            this.cmdManager.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdManager_CommandClick);
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.cmdManager;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 0);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // uiCommandBar1
            // 
            this.uiCommandBar1.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.AllowMerge = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.CommandManager = this.cmdManager;
            this.uiCommandBar1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Open1,
            this.Save1,
            this.Separator1,
            this.ChartEditor1,
            this.RefreshChart1});
            this.uiCommandBar1.CommandsStyle = Janus.Windows.UI.CommandBars.CommandStyle.ImageAndText;
            this.uiCommandBar1.Key = "ToolBar";
            this.uiCommandBar1.Location = new System.Drawing.Point(0, 0);
            this.uiCommandBar1.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            this.uiCommandBar1.Name = "uiCommandBar1";
            this.uiCommandBar1.RowIndex = 0;
            this.uiCommandBar1.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.Size = new System.Drawing.Size(100, 28);
            this.uiCommandBar1.Text = "Toolbar";
            // 
            // Open1
            // 
            this.Open1.Key = "Open";
            this.Open1.Name = "Open1";
            // 
            // Save1
            // 
            this.Save1.Key = "Save";
            this.Save1.Name = "Save1";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
            // 
            // ChartEditor1
            // 
            this.ChartEditor1.Key = "ChartEditor";
            this.ChartEditor1.Name = "ChartEditor1";
            // 
            // RefreshChart1
            // 
            this.RefreshChart1.Key = "RefreshChart";
            this.RefreshChart1.Name = "RefreshChart1";
            // 
            // CmdOpen
            // 
            this.CmdOpen.Image = ((System.Drawing.Image)(resources.GetObject("CmdOpen.Image")));
            this.CmdOpen.Key = "Open";
            this.CmdOpen.Name = "CmdOpen";
            this.CmdOpen.Text = "Open chart template...";
            this.CmdOpen.ToolTipText = "Open chart template...";
            // 
            // CmdSave
            // 
            this.CmdSave.Image = ((System.Drawing.Image)(resources.GetObject("CmdSave.Image")));
            this.CmdSave.Key = "Save";
            this.CmdSave.Name = "CmdSave";
            this.CmdSave.Text = "Save";
            this.CmdSave.ToolTipText = "Save chart template";
            // 
            // CmdChartEditor
            // 
            this.CmdChartEditor.Image = ((System.Drawing.Image)(resources.GetObject("CmdChartEditor.Image")));
            this.CmdChartEditor.Key = "ChartEditor";
            this.CmdChartEditor.Name = "CmdChartEditor";
            this.CmdChartEditor.Text = "Open Chart Editor...";
            this.CmdChartEditor.ToolTipText = "Open Chart Editor...";
            // 
            // CmdRefreshChart
            // 
            this.CmdRefreshChart.Image = ((System.Drawing.Image)(resources.GetObject("CmdRefreshChart.Image")));
            this.CmdRefreshChart.Key = "RefreshChart";
            this.CmdRefreshChart.Name = "CmdRefreshChart";
            this.CmdRefreshChart.Text = "Refresh chart";
            this.CmdRefreshChart.ToolTipText = "Refresh chart";
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.cmdManager;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.cmdManager;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(0, 0);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
            this.TopRebar1.CommandManager = this.cmdManager;
            this.TopRebar1.Controls.Add(this.uiCommandBar1);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(778, 28);
            // 
            // ofDialog
            // 
            this.ofDialog.DefaultExt = "chart";
            this.ofDialog.Filter = "Chart template|*.chart";
            this.ofDialog.Title = "Open chart template";
            // 
            // ChartTemplateEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(778, 607);
            this.Controls.Add(this.tabStrip);
            this.Controls.Add(this.TopRebar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ChartTemplateEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Chart Template Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChartTemplateEditor_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.tabStrip)).EndInit();
            this.tabStrip.ResumeLayout(false);
            this.uiTabPage1.ResumeLayout(false);
            this.uiTabPage2.ResumeLayout(false);
            this.uiTabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmdManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
