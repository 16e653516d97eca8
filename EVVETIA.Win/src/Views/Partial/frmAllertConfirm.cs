/*
 * Builds a fixed 570 by 243 confirmation dialog entirely in code, with blue header and footer
 * bands, two centred message labels and OK and Cancel buttons. The close button shares Cancel's
 * handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVVETIA.Win.Properties;

namespace EVVETIA.Win.Views.Partial
{
	/// <summary>
	/// Borderless OK/Cancel confirmation (Cancel shown on request) in the style of the other EVVETIA alerts.
	/// The message is split at its first newline: the first line above, the rest below.
	/// OK returns DialogResult.OK; Cancel and the close button return DialogResult.Cancel.
	/// </summary>
	public class frmAllertConfirm : Form
	{
		private Panel panelHeader;
		private Panel panelFooter;
		private Label lblHeader;
		private Button btnClose;
		private Label lblFirstLine;
		private Label lblSecondLine;
		private Button btnok;
		private Button btnCancel;

		public frmAllertConfirm() : this(string.Empty, string.Empty, false)
		{
		}

		public frmAllertConfirm(string header, string message, bool iscancelbuttonvisible = false)
		{
			this.InitializeComponent();
			message = message ?? string.Empty;
			this.Text = header;
			this.lblHeader.Text = header;
			// Example: "Saved\nClose now?" puts "Saved" above and "Close now?" below. A "\r\n"
			// break leaves the "\r" at the end of the first line.
			int newLine = message.IndexOf("\n", StringComparison.Ordinal);
			this.lblFirstLine.Text = newLine >= 0 ? message.Substring(0, newLine) : string.Empty;
			this.lblSecondLine.Text = newLine >= 0 ? message.Substring(newLine + 1) : message;
			// Without a cancel choice the OK button stands alone in the middle.
			this.btnCancel.Visible = iscancelbuttonvisible;
			if (!iscancelbuttonvisible)
			{
				// (570 − 80) / 2 gives a Left of 245, against 195 when Cancel sits beside OK;
				// ClientSize is already set by InitializeComponent.
				this.btnok.Left = (this.ClientSize.Width - this.btnok.Width) / 2;
			}
		}

		private void btnok_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void InitializeComponent()
		{
			Color blue = Color.FromArgb(0, 65, 209);
			this.panelHeader = new Panel { BackColor = blue, Location = new Point(0, 0), Size = new Size(570, 44) };
			this.lblHeader = new Label
			{
				AutoSize = true,
				Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold),
				ForeColor = Color.White,
				Location = new Point(9, 11)
			};
			this.btnClose = new Button
			{
				BackColor = blue,
				FlatStyle = FlatStyle.Flat,
				Image = Resources.close_btn,
				Location = new Point(530, 7),
				Size = new Size(30, 30),
				TabStop = false,
				Cursor = Cursors.Hand
			};
			this.btnClose.FlatAppearance.BorderSize = 0;
			this.btnClose.Click += this.btnCancel_Click;
			this.panelHeader.Controls.Add(this.lblHeader);
			this.panelHeader.Controls.Add(this.btnClose);
			this.lblFirstLine = new Label
			{
				Font = new Font("Century Gothic", 10f),
				Location = new Point(10, 60),
				Size = new Size(550, 40),
				TextAlign = ContentAlignment.BottomCenter
			};
			this.lblSecondLine = new Label
			{
				Font = new Font("Century Gothic", 10f),
				Location = new Point(10, 102),
				Size = new Size(550, 50),
				TextAlign = ContentAlignment.TopCenter
			};
			this.btnok = new Button
			{
				Font = new Font("Century Gothic", 16f, FontStyle.Regular, GraphicsUnit.Pixel),
				Location = new Point(195, 155),
				Size = new Size(80, 35),
				Text = "OK",
				FlatStyle = FlatStyle.Flat,
				Cursor = Cursors.Hand
			};
			this.btnok.FlatAppearance.BorderColor = Color.FromArgb(57, 114, 159);
			this.btnok.Click += this.btnok_Click;
			this.btnCancel = new Button
			{
				Font = new Font("Century Gothic", 16f, FontStyle.Regular, GraphicsUnit.Pixel),
				Location = new Point(295, 155),
				Size = new Size(80, 35),
				Text = "Cancel",
				FlatStyle = FlatStyle.Flat,
				Cursor = Cursors.Hand
			};
			this.btnCancel.FlatAppearance.BorderColor = Color.FromArgb(57, 114, 159);
			this.btnCancel.Click += this.btnCancel_Click;
			this.panelFooter = new Panel { BackColor = blue, Location = new Point(0, 200), Size = new Size(570, 43) };
			this.BackColor = Color.White;
			this.ClientSize = new Size(570, 243);
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAllertConfirm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.AcceptButton = this.btnok;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.panelHeader);
			this.Controls.Add(this.lblFirstLine);
			this.Controls.Add(this.lblSecondLine);
			this.Controls.Add(this.btnok);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.panelFooter);
		}
	}
}
