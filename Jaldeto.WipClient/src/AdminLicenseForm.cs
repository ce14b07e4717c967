/*
 * Shows the license data held in the current permissions and writes the edited values back when OK
 * is pressed. UpdateControls copies the values into the controls and clamps the dates to each
 * picker's allowed range. An expiration of DateTime.MaxValue is shown as the "no expiration" check
 * box and mapped back the same way. Apply only runs with a master dongle connected; it writes into
 * Perms.Plant, resets LastAppStart and saves the permissions.
 */
using System;
using System.Windows.Forms;

namespace Jaldeto.WipClient {
  public class AdminLicenseForm : Form {
    #region Constructors
    public AdminLicenseForm() {
      InitializeComponent();
      FormUtil.SetAppIcon(this);
      UpdateControls();
    }
    #endregion

    private void UpdateControls() {
      // Init all controls.
      var perms = WipClient.Current.Perms;

      txtRegVersion.Text = perms.RegVersion;
      txtRegName.Text = perms.RegName;
      DateTime date = perms.RegDate;
      // DateTimePicker throws when Value is outside MinDate..MaxDate, so stored dates are clamped
      // before they are assigned.
      if (date < dtRegDate.MinDate)
        date = dtRegDate.MinDate;
      else if (date > dtRegDate.MaxDate)
        date = dtRegDate.MaxDate;

      dtRegDate.Value = date;

      date = perms.ExpirationDate;
      // Checked before clamping, because after clamping a MaxValue date would equal
      // dtExpiration.MaxDate and no longer match.
      chkNoExpDate.Checked = (date == DateTime.MaxValue);
      if (date < dtExpiration.MinDate)
        date = dtExpiration.MinDate;
      else if (date > dtExpiration.MaxDate)
        date = dtExpiration.MaxDate;

      dtExpiration.Value = date;

      chkIsDemo.Checked = perms.IsDemoVersion;
    }

    private void Apply() {
      // This exception is caught in btnOK_Click and shown to the user, so nothing is written
      // without the dongle.
      if (!WipClient.Current.MasterDongle)
        throw new InvalidOperationException("No master dongle connected.");

      var perms = WipClient.Current.Perms.Plant;
      perms.RegVersion = txtRegVersion.Text;
      perms.RegName = txtRegName.Text;
      perms.RegDate = dtRegDate.Value;
      // This is the reverse of the load mapping: a checked box stores DateTime.MaxValue and
      // ignores the picker's value.
      perms.ExpirationDate = (chkNoExpDate.Checked)? DateTime.MaxValue: dtExpiration.Value;
      perms.IsDemo = chkIsDemo.Checked;
      // LastAppStart is overwritten with a fixed constant on every save, not with the current
      // time.
      perms.LastAppStart = new DateTime(2000, 1, 1);

      WipClient.Current.Perms.Save();
    }

    private void btnOK_Click(object sender, EventArgs e) {
      // Apply Changes to permission table and save it to database.
      try {
        Apply();
      }
      catch(Exception ex) {
        // Errors are reported and not rethrown, so the click handler always completes.
        WipClient.ShowException("Error saving permissions!", ex, this);
      }
    }

    private void chkNoExpDate_CheckedChanged(object sender, EventArgs e) {
      // The picker is disabled while "no expiration" is checked, since its value is ignored in
      // that case.
      dtExpiration.Enabled = !chkNoExpDate.Checked;
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.dtExpiration = new System.Windows.Forms.DateTimePicker();
      this.lblExpiration = new System.Windows.Forms.Label();
      this.btnOK = new Janus.Windows.EditControls.UIButton();
      this.btnCancel = new Janus.Windows.EditControls.UIButton();
      this.txtRegVersion = new Janus.Windows.GridEX.EditControls.EditBox();
      this.dtRegDate = new System.Windows.Forms.DateTimePicker();
      this.lblRegDate = new System.Windows.Forms.Label();
      this.lblRegVersion = new System.Windows.Forms.Label();
      this.lblRegName = new System.Windows.Forms.Label();
      this.txtRegName = new Janus.Windows.GridEX.EditControls.EditBox();
      this.chkNoExpDate = new Janus.Windows.EditControls.UICheckBox();
      this.chkIsDemo = new Janus.Windows.EditControls.UICheckBox();
      this.SuspendLayout();
      // 
      // dtExpiration
      // 
      this.dtExpiration.Location = new System.Drawing.Point(104, 91);
      this.dtExpiration.Name = "dtExpiration";
      this.dtExpiration.Size = new System.Drawing.Size(200, 20);
      this.dtExpiration.TabIndex = 7;
      // 
      // lblExpiration
      // 
      this.lblExpiration.AutoSize = true;
      this.lblExpiration.Location = new System.Drawing.Point(12, 95);
      this.lblExpiration.Name = "lblExpiration";
      this.lblExpiration.Size = new System.Drawing.Size(80, 13);
      this.lblExpiration.TabIndex = 6;
      this.lblExpiration.Text = "Expiration date:";
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(240, 149);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.TabIndex = 10;
      this.btnOK.Text = "&OK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(321, 149);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 11;
      this.btnCancel.Text = "A&bbrechen";
      // 
      // txtRegVersion
      // 
      this.txtRegVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtRegVersion.Location = new System.Drawing.Point(104, 12);
      this.txtRegVersion.Name = "txtRegVersion";
      this.txtRegVersion.Size = new System.Drawing.Size(290, 20);
      this.txtRegVersion.TabIndex = 1;
      // 
      // dtRegDate
      // 
      this.dtRegDate.Location = new System.Drawing.Point(104, 64);
      this.dtRegDate.Name = "dtRegDate";
      this.dtRegDate.Size = new System.Drawing.Size(200, 20);
      this.dtRegDate.TabIndex = 5;
      // 
      // lblRegDate
      // 
      this.lblRegDate.AutoSize = true;
      this.lblRegDate.Location = new System.Drawing.Point(12, 68);
      this.lblRegDate.Name = "lblRegDate";
      this.lblRegDate.Size = new System.Drawing.Size(90, 13);
      this.lblRegDate.TabIndex = 4;
      this.lblRegDate.Text = "Registration date:";
      // 
      // lblRegVersion
      // 
      this.lblRegVersion.AutoSize = true;
      this.lblRegVersion.Location = new System.Drawing.Point(12, 15);
      this.lblRegVersion.Name = "lblRegVersion";
      this.lblRegVersion.Size = new System.Drawing.Size(45, 13);
      this.lblRegVersion.TabIndex = 0;
      this.lblRegVersion.Text = "Version:";
      // 
      // lblRegName
      // 
      this.lblRegName.AutoSize = true;
      this.lblRegName.Location = new System.Drawing.Point(12, 41);
      this.lblRegName.Name = "lblRegName";
      this.lblRegName.Size = new System.Drawing.Size(53, 13);
      this.lblRegName.TabIndex = 2;
      this.lblRegName.Text = "Licensee:";
      // 
      // txtRegName
      // 
      this.txtRegName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtRegName.Location = new System.Drawing.Point(104, 38);
      this.txtRegName.Name = "txtRegName";
      this.txtRegName.Size = new System.Drawing.Size(290, 20);
      this.txtRegName.TabIndex = 3;
      // 
      // chkNoExpDate
      // 
      this.chkNoExpDate.AutoSize = true;
      this.chkNoExpDate.Location = new System.Drawing.Point(310, 91);
      this.chkNoExpDate.Name = "chkNoExpDate";
      this.chkNoExpDate.Size = new System.Drawing.Size(81, 17);
      this.chkNoExpDate.TabIndex = 8;
      this.chkNoExpDate.TabStop = false;
      this.chkNoExpDate.Text = "no expiration";
      this.chkNoExpDate.CheckedChanged += new System.EventHandler(this.chkNoExpDate_CheckedChanged);
      // 
      // chkIsDemo
      // 
      this.chkIsDemo.AutoSize = true;
      this.chkIsDemo.Location = new System.Drawing.Point(104, 121);
      this.chkIsDemo.Name = "chkIsDemo";
      this.chkIsDemo.Size = new System.Drawing.Size(161, 17);
      this.chkIsDemo.TabIndex = 9;
      this.chkIsDemo.TabStop = false;
      this.chkIsDemo.Text = "Demo (no DB server required)";
      // 
      // AdminLicenseForm
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(408, 184);
      this.Controls.Add(this.chkIsDemo);
      this.Controls.Add(this.chkNoExpDate);
      this.Controls.Add(this.txtRegName);
      this.Controls.Add(this.lblRegName);
      this.Controls.Add(this.lblRegVersion);
      this.Controls.Add(this.lblRegDate);
      this.Controls.Add(this.dtRegDate);
      this.Controls.Add(this.txtRegVersion);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.lblExpiration);
      this.Controls.Add(this.dtExpiration);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(424, 220);
      this.Name = "AdminLicenseForm";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "License Mangement";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.DateTimePicker dtExpiration;
    private System.Windows.Forms.Label lblExpiration;
    private Janus.Windows.EditControls.UIButton btnOK;
    private Janus.Windows.EditControls.UIButton btnCancel;
    private Janus.Windows.GridEX.EditControls.EditBox txtRegVersion;
    private System.Windows.Forms.DateTimePicker dtRegDate;
    private System.Windows.Forms.Label lblRegDate;
    private System.Windows.Forms.Label lblRegVersion;
    private System.Windows.Forms.Label lblRegName;
    private Janus.Windows.GridEX.EditControls.EditBox txtRegName;
    private Janus.Windows.EditControls.UICheckBox chkNoExpDate;
    private Janus.Windows.EditControls.UICheckBox chkIsDemo;
  }
}
