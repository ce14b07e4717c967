using System;
using System.Drawing;
using System.Windows.Forms;
using Jaldeto.Facade;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Deletes the change log entries of the current plant logged on or after a chosen day.
	/// </summary>
	internal class DeleteChangeLogForm : Form
	{
		private DateTimePicker dtpDate = new DateTimePicker { Location = new Point(12, 32), Width = 200, Format = DateTimePickerFormat.Short };

		public DeleteChangeLogForm()
		{
			Text = "Delete Change Log";
			FormUtil.SetDialogStyle(this, new Size(264, 100));
			Button btnOK = new Button { Text = "Delete", Location = new Point(96, 66) };
			Button btnCancel = new Button { Text = "Cancel", Location = new Point(177, 66), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] {
				new Label { Text = "Delete the entries logged on or after:", Location = new Point(12, 12), AutoSize = true }, dtpDate, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			btnOK.Click += btnOK_Click;
			FormUtil.SetAppIcon(this);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				new PlantDocumentSystem().DeleteChangeLog(WipClient.Current.Document.Key, dtpDate.Value.Date);
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				WipClient.ShowException("Error deleting change log data!", ex, this);
			}
		}
	}
}
