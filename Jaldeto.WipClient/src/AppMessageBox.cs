using System;
using System.Drawing;
using System.Windows.Forms;

namespace Jaldeto.WipClient
{
	/// <summary>
	/// The program's message box: an icon and caption for the message type, the message as rich
	/// text (a plain message gets its first line as bold title, see MessageBuilder) and the buttons
	/// asked for. ShowDialog returns the button pressed.
	/// </summary>
	internal class AppMessageBox : Form
	{
		private RichTextBox txtMessage = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BorderStyle = BorderStyle.None, BackColor = SystemColors.Window };
		private PictureBox picIcon = new PictureBox { Dock = DockStyle.Left, Width = 48, SizeMode = PictureBoxSizeMode.CenterImage, BackColor = SystemColors.Window };
		private FlowLayoutPanel buttonBar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };

		public AppMessageBox()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			Size = new Size(420, 220);
			Controls.Add(txtMessage);
			Controls.Add(picIcon);
			Controls.Add(buttonBar);
			Buttons = MessageBoxButtons.OK;
		}

		public MessageBoxButtons Buttons { get; set; }

		public MessageType MessageType { get; set; }

		public string Message { get; set; }

		public HelpId HelpId { get; set; }

		public bool IsRtfMessage { get; set; }

		protected override void OnLoad(EventArgs e)
		{
			Text = Strings.Find("MessageType_" + MessageType);
			picIcon.Image = (MessageType == MessageType.Error ? SystemIcons.Error : MessageType == MessageType.Warning ? SystemIcons.Warning
				: MessageType == MessageType.Info ? SystemIcons.Information : SystemIcons.Question).ToBitmap();
			if (IsRtfMessage)
			{
				txtMessage.Rtf = Message;
			}
			else
			{
				MessageBuilder builder = new MessageBuilder();
				builder.BuildFromText(Message ?? string.Empty);
				txtMessage.Rtf = builder.GetRtfMessage(MessageType);
			}

			DialogResult[] results = Buttons == MessageBoxButtons.OKCancel ? new[] { DialogResult.OK, DialogResult.Cancel }
				: Buttons == MessageBoxButtons.YesNo ? new[] { DialogResult.Yes, DialogResult.No }
				: Buttons == MessageBoxButtons.YesNoCancel ? new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }
				: Buttons == MessageBoxButtons.RetryCancel ? new[] { DialogResult.Retry, DialogResult.Cancel }
				: Buttons == MessageBoxButtons.AbortRetryIgnore ? new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }
				: new[] { DialogResult.OK };
			for (int i = results.Length - 1; i >= 0; i--)
			{
				Button b = new Button { Text = results[i].ToString(), DialogResult = results[i] };
				buttonBar.Controls.Add(b);
				if (i == 0)
					AcceptButton = b;
				if (results[i] == DialogResult.Cancel || results.Length == 1)
					CancelButton = b;
			}
			ActiveControl = (Control)AcceptButton;
			base.OnLoad(e);
		}
	}
}
