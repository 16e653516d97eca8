/*
 * Shows a borderless Yes/No confirmation with a caller-supplied header and a message split across
 * two labels at its first newline. Yes returns DialogResult.OK and No returns Cancel, and each
 * disposes the form. The close button also returns Cancel, except when the message contains the
 * new-version notice and iscancelbuttonvisible is false; then pVersionStatus hides and disables
 * it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVVETIA.Win.Properties;

namespace EVVETIA.Win.Views.Partial
{
	public class frmDentalChartAllertConfirm : Form
	{
		public bool pVersionStatus;
		private IContainer components;
		private Panel panel2;
		private Panel panel3;
		private Panel panel4;
		private Label lblHeader;
		private Button btnClose;
		private Label textBox1;
		private Label textBox2;
		private Button btnok;
		private Button btnCancel;

		public frmDentalChartAllertConfirm()
		{
			this.InitializeComponent();
		}

		public frmDentalChartAllertConfirm(string header, string message, bool iscancelbuttonvisible = false)
		{
			this.InitializeComponent();
			this.Text = header;
			// This line runs after InitializeComponent sets TopMost to true, so forms built by
			// this constructor are not topmost. The parameterless constructor keeps the designer's
			// true.
			base.TopMost = false;
			var text = string.Empty;
			var text2 = string.Empty;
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
			}
			else
			{
				this.pVersionStatus = false;
				this.btnClose.Visible = true;
			}
			// Same split rule: "A\nB" gives textBox1 "A" and textBox2 "B". Without a newline,
			// textBox1 is left empty.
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
			this.btnCancel.TabStop = false;
			this.btnCancel.FlatStyle = FlatStyle.Flat;
			this.btnCancel.FlatAppearance.BorderSize = 1;
			this.btnCancel.FlatAppearance.BorderColor = Color.FromArgb(57, 114, 159);
		}

		/// <summary>
		/// Setting DialogResult on a modal form ends ShowDialog with that value, and the form is
		/// then disposed.
		/// </summary>
		private void btnok_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Dispose();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Dispose();
		}

		/// <summary>
		/// This handler is wired to btnClose; it ignores clicks while pVersionStatus is true.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			if (!this.pVersionStatus)
			{
				this.DialogResult = DialogResult.Cancel;
				this.Dispose();
			}
		}

		/// <summary>
		/// The designer container is disposed only when disposing is true, before the base Form
		/// cleanup.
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
			this.btnCancel = new Button();
			this.btnok = new Button();
			this.textBox2 = new Label();
			this.textBox1 = new Label();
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
			this.btnClose.Location = new Point(567, 9);
			this.btnClose.Margin = new Padding(0);
			this.btnClose.Name = "btnClose";
			this.btnClose.RightToLeft = RightToLeft.No;
			this.btnClose.Size = new Size(45, 46);
			this.btnClose.TabIndex = 11;
			this.btnClose.TabStop = false;
			this.btnClose.UseVisualStyleBackColor = false;
			this.btnClose.Click += this.button1_Click;
			this.panel2.BackColor = Color.FromArgb(0, 65, 209);
			this.panel2.Controls.Add(this.lblHeader);
			this.panel2.Controls.Add(this.btnClose);
			this.panel2.Location = new Point(0, 0);
			this.panel2.Margin = new Padding(2);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(622, 68);
			this.panel2.TabIndex = 2;
			this.lblHeader.AutoSize = true;
			this.lblHeader.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblHeader.ForeColor = Color.White;
			this.lblHeader.Location = new Point(14, 17);
			this.lblHeader.Margin = new Padding(4, 0, 4, 0);
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Size = new Size(85, 29);
			this.lblHeader.TabIndex = 4;
			this.lblHeader.Text = "label1";
			this.panel3.BorderStyle = BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.btnCancel);
			this.panel3.Controls.Add(this.btnok);
			this.panel3.Controls.Add(this.textBox2);
			this.panel3.Controls.Add(this.textBox1);
			this.panel3.Controls.Add(this.panel4);
			this.panel3.Controls.Add(this.panel2);
			this.panel3.Font = new Font("Microsoft Sans Serif", 9f);
			this.panel3.Location = new Point(0, 0);
			this.panel3.Margin = new Padding(4, 5, 4, 5);
			this.panel3.Name = "panel3";
			this.panel3.Size = new Size(624, 464);
			this.panel3.TabIndex = 3;
			this.btnCancel.Font = new Font("Century Gothic", 16f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.btnCancel.Location = new Point(322, 329);
			this.btnCancel.Margin = new Padding(4, 5, 4, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(112, 54);
			this.btnCancel.TabIndex = 33;
			this.btnCancel.Text = "No";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += this.btnCancel_Click;
			this.btnok.Font = new Font("Century Gothic", 16f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.btnok.Location = new Point(189, 329);
			this.btnok.Margin = new Padding(4, 5, 4, 5);
			this.btnok.Name = "btnok";
			this.btnok.Size = new Size(112, 54);
			this.btnok.TabIndex = 32;
			this.btnok.Text = "Yes";
			this.btnok.UseVisualStyleBackColor = true;
			this.btnok.Click += this.btnok_Click;
			this.textBox2.Font = new Font("Century Gothic", 10f);
			this.textBox2.Location = new Point(0, 245);
			this.textBox2.Margin = new Padding(45, 5, 4, 5);
			this.textBox2.Name = "textBox2";
			this.textBox2.Padding = new Padding(15, 0, 0, 0);
			this.textBox2.RightToLeft = RightToLeft.No;
			this.textBox2.Size = new Size(610, 34);
			this.textBox2.TabIndex = 31;
			this.textBox2.Text = "this is the second line.";
			this.textBox2.TextAlign = ContentAlignment.BottomLeft;
			this.textBox1.Font = new Font("Century Gothic", 10f);
			this.textBox1.Location = new Point(0, 102);
			this.textBox1.Margin = new Padding(45, 5, 4, 5);
			this.textBox1.Name = "textBox1";
			this.textBox1.Padding = new Padding(15, 0, 0, 0);
			this.textBox1.Size = new Size(610, 134);
			this.textBox1.TabIndex = 30;
			this.textBox1.Text = "This is the first line";
			this.panel4.BackColor = Color.FromArgb(0, 65, 209);
			this.panel4.Location = new Point(0, 402);
			this.panel4.Margin = new Padding(4, 5, 4, 5);
			this.panel4.Name = "panel4";
			this.panel4.Size = new Size(622, 69);
			this.panel4.TabIndex = 3;
			base.AutoScaleDimensions = new SizeF(9f, 20f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Window;
			base.ClientSize = new Size(626, 462);
			base.ControlBox = false;
			base.Controls.Add(this.panel3);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Margin = new Padding(4, 5, 4, 5);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmDentalChartAllertConfirm";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			base.TopMost = true;
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel3.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
