using System;
using System.Drawing;
using System.Windows.Forms;
using Jaldeto.Facade;
using Janus.Windows.EditControls;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// Base of the dialogs that edit the current plant document: a client area (backFrame) above
	/// a button bar (buttonFrame) with a status line and OK, Cancel and Apply. OK applies the
	/// changes and closes, Apply applies them and stays open, Cancel rejects them and closes.
	/// OK and Apply are enabled while HasChanges is set.
	/// </summary>
	internal class PlantDocumentFormBase : Form
	{
		protected UIGroupBox backFrame;
		protected UIGroupBox buttonFrame;
		protected WipClient _app = WipClient.Current;
		private UIButton btnOK = new UIButton { Text = "OK", Anchor = AnchorStyles.Top | AnchorStyles.Right, Size = new Size(75, 23) };
		private UIButton btnCancel = new UIButton { Text = "Cancel", Anchor = AnchorStyles.Top | AnchorStyles.Right, Size = new Size(75, 23) };
		private UIButton btnApply = new UIButton { Text = "Apply", Anchor = AnchorStyles.Top | AnchorStyles.Right, Size = new Size(75, 23) };
		private Label lblStatus = new Label { Location = new Point(8, 13), AutoSize = true };
		private ProgressBar prgStatus = new ProgressBar { Location = new Point(8, 28), Size = new Size(150, 8), Visible = false };
		private PlantDocument document;
		private bool hasChanges;
		private bool okVisible = true;
		private bool applyVisible = true;

		public PlantDocumentFormBase()
		{
			backFrame = new UIGroupBox { Dock = DockStyle.Fill };
			buttonFrame = new UIGroupBox { Dock = DockStyle.Bottom, Height = 40 };
			buttonFrame.Controls.AddRange(new Control[] { lblStatus, prgStatus, btnOK, btnCancel, btnApply });
			Controls.Add(backFrame);
			Controls.Add(buttonFrame);
			buttonFrame.SizeChanged += (s, e) => ArrangeButtons();
			btnOK.Click += (s, e) => { if (ApplyChanges()) { DialogResult = DialogResult.OK; Close(); } };
			btnApply.Click += (s, e) => ApplyChanges();
			btnCancel.Click += (s, e) => OnCancel();
			FormUtil.SetAppIcon(this);
			HasChanges = false;
			ArrangeButtons();
		}

		public bool OKButtonVisible
		{
			get { return okVisible; }
			set { okVisible = btnOK.Visible = value; ArrangeButtons(); }
		}

		public bool ApplyButtonVisible
		{
			get { return applyVisible; }
			set { applyVisible = btnApply.Visible = value; ArrangeButtons(); }
		}

		public string OKButtonText
		{
			get { return btnOK.Text; }
			set { btnOK.Text = value; }
		}

		public string CancelButtonText
		{
			get { return btnCancel.Text; }
			set { btnCancel.Text = value; }
		}

		public PlantDocument Document
		{
			get { return document; }
			set
			{
				if (document != null)
					RemoveBindings(document);
				document = value;
				if (document != null)
					AddBindings(document);
			}
		}

		public bool HasChanges
		{
			get { return hasChanges; }
			set { hasChanges = value; btnOK.Enabled = btnApply.Enabled = value; }
		}

		protected virtual void AddBindings(PlantDocument doc)
		{
		}

		protected virtual void RemoveBindings(PlantDocument doc)
		{
		}

		/// <summary>Writes the changes; false keeps the dialog open.</summary>
		public virtual bool ApplyChanges()
		{
			return true;
		}

		public virtual void RejectChanges()
		{
			if (HasChanges && Document != null)
				Document.RejectChanges();
			HasChanges = false;
		}

		protected virtual void OnCancel()
		{
			RejectChanges();
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>Shows a message and its progress (a fraction 0..1) in the button bar; input
		/// such as Cancel is handled meanwhile.</summary>
		public void ShowStatus(string msg, float progress)
		{
			lblStatus.Text = msg;
			prgStatus.Value = (int)Math.Max(0, Math.Min(100, progress * 100));
			prgStatus.Visible = progress > 0;
			Application.DoEvents();
		}

		public void ClearStatus()
		{
			ShowStatus(string.Empty, 0);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Again after the form was scaled to its font, which moved the buttons.
			ArrangeButtons();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Closing by the window's close box rejects the changes like Cancel.
			if (DialogResult != DialogResult.OK)
				RejectChanges();
			base.OnFormClosing(e);
		}

		private void ArrangeButtons()
		{
			int x = buttonFrame.Width - 8;
			foreach (UIButton b in new[] { btnApply, btnCancel, btnOK })
			{
				if (b == btnApply && !applyVisible || b == btnOK && !okVisible)
					continue;
				x -= b.Width;
				b.Location = new Point(x, 9);
				x -= 6;
			}
		}
	}
}
