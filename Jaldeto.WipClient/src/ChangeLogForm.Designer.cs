namespace Jaldeto.WipClient
{
    internal partial class ChangeLogForm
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

        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout grid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeLogForm));
            this.btnExport = new Janus.Windows.EditControls.UIButton();
            this.btnReQuery = new Janus.Windows.EditControls.UIButton();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.grid = new Janus.Windows.GridEX.GridEX();
            this.label2 = new System.Windows.Forms.Label();
            this.btnDelete = new Janus.Windows.EditControls.UIButton();
            ((System.ComponentModel.ISupportInitialize)(this.backFrame)).BeginInit();
            this.backFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // backFrame
            // 
            this.backFrame.BackgroundStyle = Janus.Windows.EditControls.BackgroundStyle.Panel;
            this.backFrame.Controls.Add(this.btnDelete);
            this.backFrame.Controls.Add(this.label2);
            this.backFrame.Controls.Add(this.grid);
            this.backFrame.Controls.Add(this.btnExport);
            this.backFrame.Controls.Add(this.btnReQuery);
            this.backFrame.Controls.Add(this.dtpEndDate);
            this.backFrame.Controls.Add(this.label1);
            this.backFrame.Controls.Add(this.dtpStartDate);
            this.backFrame.Size = new System.Drawing.Size(784, 522);
            this.backFrame.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Standard;
            // 
            // buttonFrame
            // 
            this.buttonFrame.Location = new System.Drawing.Point(0, 522);
            this.buttonFrame.Size = new System.Drawing.Size(784, 40);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Image = Jaldeto.WipClient.Properties.Resources.ImgExcelExport;
            this.btnExport.Location = new System.Drawing.Point(704, 11);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(72, 22);
            this.btnExport.TabIndex = 6;
            this.btnExport.Text = "Export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnReQuery
            // 
            this.btnReQuery.Image = Jaldeto.WipClient.Properties.Resources.ImgDbQuery;
            this.btnReQuery.Location = new System.Drawing.Point(289, 11);
            this.btnReQuery.Name = "btnReQuery";
            this.btnReQuery.Size = new System.Drawing.Size(72, 22);
            this.btnReQuery.TabIndex = 4;
            this.btnReQuery.Text = "Query";
            this.btnReQuery.Click += new System.EventHandler(this.btnReQuery_Click);
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.CustomFormat = "";
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEndDate.Location = new System.Drawing.Point(181, 13);
            this.dtpEndDate.MaxDate = new System.DateTime(4000, 1, 1, 0, 0, 0, 0);
            this.dtpEndDate.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.Size = new System.Drawing.Size(102, 20);
            this.dtpEndDate.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Period:";
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.CustomFormat = "";
            this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpStartDate.Location = new System.Drawing.Point(58, 13);
            this.dtpStartDate.MaxDate = new System.DateTime(4000, 1, 1, 0, 0, 0, 0);
            this.dtpStartDate.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.Size = new System.Drawing.Size(102, 20);
            this.dtpStartDate.TabIndex = 1;
            // 
            // grid
            // 
            this.grid.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.CellToolTip = Janus.Windows.GridEX.CellToolTip.TruncatedText;
            grid_DesignTimeLayout.LayoutString = resources.GetString("grid_DesignTimeLayout.LayoutString");
            this.grid.DesignTimeLayout = grid_DesignTimeLayout;
            this.grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grid.FrozenColumns = 2;
            this.grid.GroupByBoxVisible = false;
            this.grid.Location = new System.Drawing.Point(6, 39);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(770, 477);
            this.grid.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(166, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "-";
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Image = Jaldeto.WipClient.Properties.Resources.ImgDelete;
            this.btnDelete.Location = new System.Drawing.Point(622, 11);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(74, 22);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "Delete...";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // ChangeLogForm
            // 
            this.ApplyButtonVisible = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.MinimumSize = new System.Drawing.Size(550, 246);
            this.Name = "ChangeLogForm";
            this.OKButtonVisible = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change log";
            ((System.ComponentModel.ISupportInitialize)(this.backFrame)).EndInit();
            this.backFrame.ResumeLayout(false);
            this.backFrame.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

        }

        private Janus.Windows.EditControls.UIButton btnExport;
        private Janus.Windows.EditControls.UIButton btnReQuery;
        private System.Windows.Forms.DateTimePicker dtpEndDate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtpStartDate;
        private Janus.Windows.GridEX.GridEX grid;
        private System.Windows.Forms.Label label2;
        private Janus.Windows.EditControls.UIButton btnDelete;
    }
}
