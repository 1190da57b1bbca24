/*
 * A fixed-size, centred dialog with the trial-expired message and a Close button whose click
 * handler just closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BridaRex
{
	/// <summary>
	/// Tells the user that the trial period has ended.
	/// </summary>
	public class TrialExpired : Form
	{
		private Label lblExpired;

		private Button btnClose;

		public TrialExpired()
		{
			InitializeComponent();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void InitializeComponent()
		{
			lblExpired = new Label();
			btnClose = new Button();
			SuspendLayout();
			lblExpired.Location = new Point(12, 12);
			lblExpired.Name = "lblExpired";
			lblExpired.Size = new Size(360, 60);
			lblExpired.TabIndex = 0;
			lblExpired.Text = "Your trial period has ended.\n\nContact Customer Support: http://vendor.example/support";
			btnClose.BackColor = Color.FromArgb(235, 235, 235);
			btnClose.Location = new Point(291, 80);
			btnClose.Name = "btnClose";
			btnClose.Size = new Size(81, 33);
			btnClose.TabIndex = 1;
			btnClose.Text = "&Close";
			btnClose.UseVisualStyleBackColor = false;
			btnClose.Click += btnClose_Click;
			BackColor = Color.White;
			base.ClientSize = new Size(384, 121);
			base.Controls.Add(lblExpired);
			base.Controls.Add(btnClose);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "TrialExpired";
			base.StartPosition = FormStartPosition.CenterScreen;
			Text = "Trial Expired";
			ResumeLayout(false);
		}
	}
}
