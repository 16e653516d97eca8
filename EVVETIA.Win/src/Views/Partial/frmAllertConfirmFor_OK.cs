/*
 * Shows a borderless, topmost alert with a caller-supplied header and a message split across two
 * labels at its first newline. If the message contains the new-version notice and
 * iscancelbuttonvisible is false, pVersionStatus is set and the close button is hidden and
 * ignored, so OK is the only way out. The release-notes link is shown only for that notice.
 * Clicking OK closes every open alert of this kind.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EVVETIA.Win.Properties;

namespace EVVETIA.Win.Views.Partial
{
	public class frmAllertConfirmFor_OK : Form
	{
		/// <summary>
		/// True only for a version notice shown without a cancel option; while true, button1_Click
		/// does nothing.
		/// </summary>
		public bool pVersionStatus;
		private IContainer components;
		private Panel panel2;
		private Panel panel3;
		private Panel panel4;
		private Button btnok;
		private Label lblHeader;
		private Button btnClose;
		private Label textBox1;
		private Label textBox2;
		private LinkLabel linkLabel1;

		public frmAllertConfirmFor_OK()
		{
			this.InitializeComponent();
		}

		public frmAllertConfirmFor_OK(string header, string message, bool iscancelbuttonvisible = false)
		{
			this.InitializeComponent();
			this.Text = header;
			var text = string.Empty;
			var text2 = string.Empty;
			base.TopMost = true;
			if (message.Contains("A new EVVETIA version"))
			{
				if (!iscancelbuttonvisible)
				{
					this.pVersionStatus = true;
					this.btnClose.Visible = false;
				}
				else
				{
					this.pVersionStatus = false;
					this.btnClose.Visible = true;
				}
				this.linkLabel1.Visible = true;
			}
			else
			{
				this.pVersionStatus = false;
				this.btnClose.Visible = true;
				this.linkLabel1.Visible = false;
			}
			// Only the first "\n" splits the text. For example, "A\nB\nC" puts "A" in textBox1 and
			// "B\nC" in textBox2. With no newline, textBox1 stays empty and the whole message goes
			// to textBox2.
			if (message.Contains("\n"))
			{
				text = message.Substring(0, message.IndexOf("\n"));
				text2 = message.Substring(message.IndexOf("\n") + 1);
			}
			else
			{
				text2 = message;
			}
			this.textBox1.Text = text;
			this.textBox2.Text = text2;
			this.lblHeader.Text = header;
			this.BackColor = Color.White;
			base.FormBorderStyle = FormBorderStyle.None;
			this.btnClose.TabStop = false;
			this.btnClose.FlatStyle = FlatStyle.Flat;
			this.btnClose.FlatAppearance.BorderSize = 0;
			this.btnClose.FlatAppearance.BorderColor = Color.FromArgb(57, 114, 159);
			this.btnok.TabStop = false;
			this.btnok.FlatStyle = FlatStyle.Flat;
			this.btnok.FlatAppearance.BorderSize = 1;
			this.btnok.FlatAppearance.BorderColor = Color.FromArgb(57, 114, 159);
		}

		private void btnok_Click(object sender, EventArgs e)
		{
			// Walks Application.OpenForms from the last index down, so a closed form leaving the
			// collection cannot make the loop skip one it has not yet visited. Every open form
			// whose Name matches this form's designer name is closed and disposed.
			var num = Application.OpenForms.Count - 1;
			while (num >= 0)
			{
				var form = Application.OpenForms[num];
				var name = form.Name;
				var flag = name == "frmAllertConfirmFor_OK";
				if (flag)
				{
					form.Close();
					this.DialogResult = DialogResult.OK;
					form?.Dispose();
					this.Dispose();
				}
				num--;
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Dispose();
		}

		/// <summary>
		/// This handler is wired to btnClose, so the close button returns Cancel unless
		/// pVersionStatus blocks it.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			if (!this.pVersionStatus)
			{
				this.DialogResult = DialogResult.Cancel;
				this.Dispose();
			}
		}

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			var text = "https://vendor-portal.example/release-notes/";
			// Process.Start is reached only when the address string is non-empty.
			if (!string.IsNullOrEmpty(text))
			{
				Process.Start(text);
			}
		}

		/// <summary>
		/// The designer container is released only on an explicit dispose; the base Form is
		/// disposed in both cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				IContainer container = this.components;
				container?.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnClose = new Button();
			this.panel2 = new Panel();
			this.lblHeader = new Label();
			this.panel3 = new Panel();
			this.linkLabel1 = new LinkLabel();
			this.textBox2 = new Label();
			this.textBox1 = new Label();
			this.btnok = new Button();
			this.panel4 = new Panel();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			base.SuspendLayout();
			this.btnClose.BackColor = Color.FromArgb(0, 65, 209);
			this.btnClose.BackgroundImageLayout = ImageLayout.Center;
			this.btnClose.Cursor = Cursors.Hand;
			this.btnClose.FlatAppearance.BorderColor = SystemColors.Window;
			this.btnClose.FlatAppearance.BorderSize = 0;
			this.btnClose.FlatAppearance.MouseDownBackColor = Color.FromArgb(57, 114, 159);
			this.btnClose.FlatAppearance.MouseOverBackColor = Color.FromArgb(57, 114, 159);
			this.btnClose.Font = new Font("Century Gothic", 9f);
			this.btnClose.ForeColor = Color.FromArgb(0, 65, 209);
			this.btnClose.Image = Resources.close_btn;
			this.btnClose.Location = new Point(521, 6);
			this.btnClose.Margin = new Padding(0);
			this.btnClose.Name = "btnClose";
			this.btnClose.RightToLeft = RightToLeft.No;
			this.btnClose.Size = new Size(30, 30);
			this.btnClose.TabIndex = 11;
			this.btnClose.TabStop = false;
			this.btnClose.UseVisualStyleBackColor = false;
			this.btnClose.Click += this.button1_Click;
			this.panel2.BackColor = Color.FromArgb(0, 65, 209);
			this.panel2.Controls.Add(this.lblHeader);
			this.panel2.Controls.Add(this.btnClose);
			this.panel2.Location = new Point(0, 0);
			this.panel2.Margin = new Padding(1);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(568, 44);
			this.panel2.TabIndex = 2;
			this.lblHeader.AutoSize = true;
			this.lblHeader.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblHeader.ForeColor = Color.White;
			this.lblHeader.Location = new Point(9, 11);
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Size = new Size(57, 20);
			this.lblHeader.TabIndex = 4;
			this.lblHeader.Text = "label1";
			this.panel3.BorderStyle = BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.linkLabel1);
			this.panel3.Controls.Add(this.textBox2);
			this.panel3.Controls.Add(this.textBox1);
			this.panel3.Controls.Add(this.btnok);
			this.panel3.Controls.Add(this.panel4);
			this.panel3.Controls.Add(this.panel2);
			this.panel3.Font = new Font("Microsoft Sans Serif", 9f);
			this.panel3.Location = new Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new Size(570, 243);
			this.panel3.TabIndex = 3;
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Font = new Font("Century Gothic", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.linkLabel1.Location = new Point(344, 152);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new Size(142, 19);
			this.linkLabel1.TabIndex = 32;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "View Release Notes";
			this.linkLabel1.LinkClicked += this.linkLabel1_LinkClicked;
			this.textBox2.Font = new Font("Century Gothic", 10f);
			this.textBox2.Location = new Point(0, 93);
			this.textBox2.Margin = new Padding(30, 3, 3, 3);
			this.textBox2.Name = "textBox2";
			this.textBox2.RightToLeft = RightToLeft.No;
			this.textBox2.Size = new Size(550, 50);
			this.textBox2.TabIndex = 31;
			this.textBox2.Text = "this is the second line.";
			this.textBox2.TextAlign = ContentAlignment.TopCenter;
			this.textBox1.Font = new Font("Century Gothic", 10f);
			this.textBox1.Location = new Point(0, 66);
			this.textBox1.Margin = new Padding(30, 3, 3, 3);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new Size(550, 22);
			this.textBox1.TabIndex = 30;
			this.textBox1.Text = "Unable to access the EVVETIA database because there is no internet connection.";
			this.textBox1.TextAlign = ContentAlignment.BottomCenter;
			this.btnok.BackColor = SystemColors.MenuBar;
			this.btnok.Cursor = Cursors.Hand;
			this.btnok.Font = new Font("Century Gothic", 16f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.btnok.ForeColor = Color.FromArgb(0, 0, 0, 0);
			this.btnok.Location = new Point(245, 145);
			this.btnok.Name = "btnok";
			this.btnok.Size = new Size(75, 35);
			this.btnok.TabIndex = 19;
			this.btnok.Text = "OK";
			this.btnok.UseVisualStyleBackColor = false;
			this.btnok.Click += this.btnok_Click;
			this.panel4.BackColor = Color.FromArgb(0, 65, 209);
			this.panel4.Location = new Point(0, 196);
			this.panel4.Name = "panel4";
			this.panel4.Size = new Size(568, 45);
			this.panel4.TabIndex = 3;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Window;
			base.ClientSize = new Size(570, 243);
			base.ControlBox = false;
			base.Controls.Add(this.panel3);
			base.FormBorderStyle = FormBorderStyle.None;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmAllertConfirmFor_OK";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			base.TopMost = true;
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
