using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Jaldeto.Common;
using Jaldeto.Facade;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Lists the plant documents of the data source; OK gives the chosen plant and whether it is to
	/// be opened as the default plant at the next start.
	/// </summary>
	internal class OpenDbDocumentForm : Form
	{
		private ListBox lstPlants = new ListBox { Location = new Point(12, 12), Size = new Size(300, 160), DisplayMember = "Name" };
		private CheckBox chkDefault = new CheckBox { Text = "Open as default plant", Location = new Point(12, 180), AutoSize = true };

		public OpenDbDocumentForm()
		{
			Text = "Open Plant Document";
			FormUtil.SetDialogStyle(this, new Size(324, 240));
			Button btnOK = new Button { Text = "OK", Location = new Point(156, 206), DialogResult = DialogResult.OK };
			Button btnCancel = new Button { Text = "Cancel", Location = new Point(237, 206), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] { lstPlants, chkDefault, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			FormUtil.SetAppIcon(this);

			lstPlants.Items.AddRange(new PlantDocumentSystem().GetPlantList().Values.OrderBy(p => p.Name).ToArray());
			PlantDocument doc = WipClient.Current.Document;
			lstPlants.SelectedItem = lstPlants.Items.Cast<PlantListItem>().FirstOrDefault(p => doc != null && p.PlantGuid == doc.Key);
			if (lstPlants.SelectedIndex < 0 && lstPlants.Items.Count > 0)
				lstPlants.SelectedIndex = 0;
			btnOK.Enabled = lstPlants.Items.Count > 0;
			lstPlants.DoubleClick += (s, e) => { if (lstPlants.SelectedItem != null) DialogResult = DialogResult.OK; };
		}

		public Guid PlantGuid
		{
			get { return ((PlantListItem)lstPlants.SelectedItem).PlantGuid; }
		}

		public bool OpenAsDefault
		{
			get { return chkDefault.Checked; }
		}
	}
}
