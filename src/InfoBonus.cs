/*
 * Runs a modal activation wizard that collects a name and email, asks PublicSys.CreateBonusCode to
 * send a code, then checks the typed code with PublicSys.IsSaleOpen and registers it. curPanel
 * records which step is showing. ShowPanel and SetPanel swap the visible group box and the button
 * states, and btnNext_Click branches on curPanel to advance. Callers use GetLicKey, which blocks
 * on ShowDialog and returns licKey.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using SysBasic;

namespace BridaRex
{
	public class InfoBonus : Form
	{
		public enum RegPanel
		{
			pnlNone,
			pnlGetRegCode,
			pnlGetCustInfo,
			pnlInvalid
		}

		/// <summary>
		/// Which step is on screen; both button handlers branch on it. Holds pnlNone only until the
		/// constructor shows the customer-info step.
		/// </summary>
		private RegPanel curPanel;

		/// <summary>
		/// Set only by a successful registration (to the MAC address string) or by btnClose (to
		/// empty); stays null if the form is closed any other way.
		/// </summary>
		private string licKey;

		protected string prodCode;

		protected string softName;

		protected string companyname;

		private PictureBox picSide;

		private GroupBox grpRegCode;

		private Button btnNext;

		private Button btnClose;

		private Label lblRegCode1;

		private Label lblRegPrompt;

		protected TextBox txtRegCode;

		private Button btnPrev;

		private GroupBox grpInfo;

		private Label lblInfo;

		private GroupBox grpYourDet;

		private Label lblFeedCust;

		private Label lblEmail;

		private Label lblName;

		protected TextBox txtEmail;

		protected TextBox txtName;

		private ErrorProvider err;

		private Label lblErr;

		private PictureBox pictureBox1;

		private IContainer components;

		public InfoBonus(string softID, string softwareName, string companyname)
		{
			prodCode = softID;
			softName = softwareName;
			this.companyname = companyname;
			curPanel = RegPanel.pnlNone;
			// Must run before ShowPanel, because ShowPanel and SetPanel use controls created here.
			InitializeComponent();
			Text = "Activate " + softwareName;
			ShowPanel(RegPanel.pnlGetCustInfo);
		}

		internal string GetLicKey()
		{
			// ShowDialog blocks until Close is called, so licKey is read only after the wizard
			// ends.
			ShowDialog();
			return licKey;
		}

		/// <summary>
		/// Both buttons are re-enabled first and then disabled per step. pnlNone matches no case,
		/// so it only updates curPanel.
		/// </summary>
		public void ShowPanel(RegPanel panel)
		{
			btnNext.Enabled = true;
			btnPrev.Enabled = true;
			switch (panel)
			{
			case RegPanel.pnlGetRegCode:
				SetPanel(grpRegCode);
				btnPrev.Enabled = false;
				break;
			case RegPanel.pnlGetCustInfo:
				SetPanel(grpYourDet);
				break;
			case RegPanel.pnlInvalid:
				SetInvalidInfo();
				SetPanel(grpInfo);
				btnNext.Enabled = false;
				break;
			}
			curPanel = panel;
		}

		private void SetVerifiedInfo()
		{
			lblInfo.Text = "Thanks for registering. One more step left.\n\n";
			lblInfo.Text += "We have sent you an email to the email id you provided. Please click on the activation link in that email to activate your software.\n\n";
			lblInfo.Text += "Your software will run the next time you run it after verifying your email.\n\n";
			lblInfo.Text += "Contact Customer Support: http://vendor.example/support";
		}

		private void SetInvalidInfo()
		{
			lblInfo.Text = "The registration code you typed could not be verified, or is not open.\n\n";
			lblInfo.Text += "The registration code has been sent to you via Email, which can sometimes take time. Please wait for the email to arrive.\n\n";
			lblInfo.Text += "If you aren't getting the registration code or are having a problem registering and activating your software, please contact Customer Support.\n\n";
			lblInfo.Text += "Contact Customer Support: http://vendor.example/support";
		}

		/// <summary>
		/// Hides every group and clears any old error, then places the chosen one beside picSide.
		/// With picSide at left 7 and width 167, the group lands at x=184, y=6 with size 430x217,
		/// replacing the designer's positions.
		/// </summary>
		private void SetPanel(GroupBox group)
		{
			grpInfo.Visible = false;
			grpRegCode.Visible = false;
			grpYourDet.Visible = false;
			lblErr.Text = "";
			group.Location = new Point(picSide.Left + picSide.Width + 10, 6);
			group.Size = new Size(430, 217);
			group.Visible = true;
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				if (curPanel == RegPanel.pnlGetRegCode)
				{
					if (!ValidateRegCode())
					{
						return;
					}
					try
					{
						// A false result leads to the invalid-code step. Any exception from
						// IsSaleOpen or RegisterBonus is caught by the inner handler, so the outer
						// WebException handler covers only the customer-info branch.
						if (PublicSys.IsSaleOpen(txtRegCode.Text))
						{
							string text = RegisterBonus();
							if (!string.IsNullOrEmpty(text))
							{
								licKey = text;
								SetVerifiedInfo();
								SetPanel(grpInfo);
								btnNext.Enabled = false;
								btnPrev.Enabled = false;
								// Closing ends ShowDialog, letting GetLicKey return the new key.
								Close();
							}
							else
							{
								ShowError(btnNext, "Could not validate your license key.");
							}
						}
						else
						{
							ShowPanel(RegPanel.pnlInvalid);
						}
					}
					catch (Exception)
					{
						ShowError(btnNext, "Error reaching server!");
					}
				}
				else if (curPanel == RegPanel.pnlGetCustInfo && ValidateCustInfo() && SendRegCode())
				{
					// Reached only when both fields are filled and SendRegCode succeeds;
					// short-circuit evaluation skips SendRegCode when validation fails.
					ShowPanel(RegPanel.pnlGetRegCode);
				}
			}
			catch (WebException ex)
			{
				MessageBox.Show(this, ex.Message, "Error occurred", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private bool ValidateRegCode()
		{
			if (!string.IsNullOrEmpty(txtRegCode.Text))
			{
				return true;
			}
			ShowError(txtRegCode, "Please type your Order/Registration code.");
			return false;
		}

		/// <summary>
		/// Sends this machine's adapter MAC address with the code and customer details. On success
		/// the MAC string itself becomes the license key; an empty return means failure to
		/// btnNext_Click.
		/// </summary>
		protected virtual string RegisterBonus()
		{
			string text = SysBasic.SysBasic.GetNetworkAdapterDetail().MACAddress;
			if (PublicSys.RegisterBonus(text, txtRegCode.Text, prodCode, txtName.Text, txtEmail.Text, companyname, softName))
			{
				return text;
			}
			return "";
		}

		protected virtual bool SendRegCode()
		{
			return PublicSys.CreateBonusCode(txtName.Text, txtEmail.Text, prodCode);
		}

		private bool ValidateCustInfo()
		{
			// Both fields are checked without stopping early, so each empty box gets its own error
			// marker.
			bool result = true;
			if (string.IsNullOrEmpty(txtName.Text))
			{
				ShowError(txtName, "Please type your name.");
				result = false;
			}
			if (string.IsNullOrEmpty(txtEmail.Text))
			{
				ShowError(txtEmail, "Please type your email address.");
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Shows the message in lblErr and puts the ErrorProvider icon beside the given control.
		/// </summary>
		private void ShowError(Control control, string error)
		{
			lblErr.Text = error;
			txtName.Focus();
			lblErr.Visible = true;
			err.SetError(control, error);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			// An empty key tells the GetLicKey caller that the user quit.
			licKey = "";
			Close();
		}

		private void btnPrev_Click(object sender, EventArgs e)
		{
			// Both the code step and the invalid step return to customer info; on other steps Prev
			// does nothing.
			if (curPanel == RegPanel.pnlGetRegCode)
			{
				ShowPanel(RegPanel.pnlGetCustInfo);
			}
			else if (curPanel == RegPanel.pnlInvalid)
			{
				ShowPanel(RegPanel.pnlGetCustInfo);
			}
		}

		private void pictureBox1_Click(object sender, EventArgs e)
		{
			// Any failure to start the process is swallowed so a click cannot crash the dialog.
			try
			{
				System.Diagnostics.Process.Start("https://vendor.example");
			}
			catch
			{
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(InfoBonus));
			picSide = new PictureBox();
			grpRegCode = new GroupBox();
			lblRegPrompt = new Label();
			txtRegCode = new TextBox();
			lblRegCode1 = new Label();
			btnNext = new Button();
			btnClose = new Button();
			btnPrev = new Button();
			grpInfo = new GroupBox();
			lblInfo = new Label();
			grpYourDet = new GroupBox();
			txtEmail = new TextBox();
			txtName = new TextBox();
			lblEmail = new Label();
			lblName = new Label();
			lblFeedCust = new Label();
			err = new ErrorProvider(components);
			lblErr = new Label();
			pictureBox1 = new PictureBox();
			((ISupportInitialize)picSide).BeginInit();
			grpRegCode.SuspendLayout();
			grpInfo.SuspendLayout();
			grpYourDet.SuspendLayout();
			((ISupportInitialize)err).BeginInit();
			((ISupportInitialize)pictureBox1).BeginInit();
			SuspendLayout();
			picSide.Image = (Image)componentResourceManager.GetObject("picSide.Image");
			picSide.Location = new Point(7, 4);
			picSide.Name = "picSide";
			picSide.Size = new Size(167, 221);
			picSide.SizeMode = PictureBoxSizeMode.StretchImage;
			picSide.TabIndex = 0;
			picSide.TabStop = false;
			grpRegCode.Controls.Add(lblRegPrompt);
			grpRegCode.Controls.Add(txtRegCode);
			grpRegCode.Controls.Add(lblRegCode1);
			grpRegCode.Location = new Point(12, 80);
			grpRegCode.Name = "grpRegCode";
			grpRegCode.Size = new Size(85, 49);
			grpRegCode.TabIndex = 1;
			grpRegCode.TabStop = false;
			grpRegCode.Text = "Enter Registration/Order Code";
			lblRegPrompt.AutoSize = true;
			lblRegPrompt.Location = new Point(13, 140);
			lblRegPrompt.Name = "lblRegPrompt";
			lblRegPrompt.Size = new Size(156, 13);
			lblRegPrompt.TabIndex = 2;
			lblRegPrompt.Text = "Paste your license code here : -";
			txtRegCode.Location = new Point(16, 156);
			txtRegCode.Name = "txtRegCode";
			txtRegCode.Size = new Size(380, 20);
			txtRegCode.TabIndex = 1;
			lblRegCode1.Location = new Point(13, 41);
			lblRegCode1.Name = "lblRegCode1";
			lblRegCode1.Size = new Size(405, 76);
			lblRegCode1.TabIndex = 0;
			lblRegCode1.Text = componentResourceManager.GetString("lblRegCode1.Text");
			btnNext.BackColor = Color.FromArgb(235, 235, 235);
			btnNext.FlatAppearance.MouseOverBackColor = Color.FromArgb(230, 230, 230);
			btnNext.Location = new Point(272, 228);
			btnNext.Name = "btnNext";
			btnNext.Size = new Size(81, 33);
			btnNext.TabIndex = 2;
			btnNext.Text = "&Next";
			btnNext.UseVisualStyleBackColor = false;
			btnNext.Click += btnNext_Click;
			btnClose.BackColor = Color.FromArgb(235, 235, 235);
			btnClose.FlatAppearance.MouseOverBackColor = Color.FromArgb(230, 230, 230);
			btnClose.Location = new Point(534, 229);
			btnClose.Name = "btnClose";
			btnClose.Size = new Size(81, 33);
			btnClose.TabIndex = 3;
			btnClose.Text = "&Close";
			btnClose.UseVisualStyleBackColor = false;
			btnClose.Click += btnClose_Click;
			btnPrev.BackColor = Color.FromArgb(235, 235, 235);
			btnPrev.FlatAppearance.MouseOverBackColor = Color.FromArgb(230, 230, 230);
			btnPrev.Location = new Point(183, 228);
			btnPrev.Name = "btnPrev";
			btnPrev.Size = new Size(81, 33);
			btnPrev.TabIndex = 4;
			btnPrev.Text = "&Prev";
			btnPrev.UseVisualStyleBackColor = false;
			btnPrev.Click += btnPrev_Click;
			grpInfo.Controls.Add(lblInfo);
			grpInfo.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			grpInfo.Location = new Point(28, 158);
			grpInfo.Name = "grpInfo";
			grpInfo.Size = new Size(69, 39);
			grpInfo.TabIndex = 5;
			grpInfo.TabStop = false;
			grpInfo.Text = "Information";
			lblInfo.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			lblInfo.Location = new Point(16, 25);
			lblInfo.Name = "lblInfo";
			lblInfo.Size = new Size(395, 165);
			lblInfo.TabIndex = 0;
			lblInfo.Text = componentResourceManager.GetString("lblInfo.Text");
			grpYourDet.Controls.Add(txtEmail);
			grpYourDet.Controls.Add(txtName);
			grpYourDet.Controls.Add(lblEmail);
			grpYourDet.Controls.Add(lblName);
			grpYourDet.Controls.Add(lblFeedCust);
			grpYourDet.Location = new Point(177, 4);
			grpYourDet.Name = "grpYourDet";
			grpYourDet.Size = new Size(426, 221);
			grpYourDet.TabIndex = 6;
			grpYourDet.TabStop = false;
			grpYourDet.Text = "Your Details";
			txtEmail.Location = new Point(59, 136);
			txtEmail.Name = "txtEmail";
			txtEmail.Size = new Size(230, 20);
			txtEmail.TabIndex = 6;
			txtName.Location = new Point(59, 110);
			txtName.Name = "txtName";
			txtName.Size = new Size(230, 20);
			txtName.TabIndex = 5;
			lblEmail.AutoSize = true;
			lblEmail.Location = new Point(19, 139);
			lblEmail.Name = "lblEmail";
			lblEmail.Size = new Size(38, 13);
			lblEmail.TabIndex = 2;
			lblEmail.Text = "&Email :";
			lblName.AutoSize = true;
			lblName.Location = new Point(16, 112);
			lblName.Name = "lblName";
			lblName.Size = new Size(41, 13);
			lblName.TabIndex = 1;
			lblName.Text = "&Name :";
			lblFeedCust.Location = new Point(20, 28);
			lblFeedCust.Name = "lblFeedCust";
			lblFeedCust.Size = new Size(405, 61);
			lblFeedCust.TabIndex = 0;
			lblFeedCust.Text = "Please fill in your Email id, and your name to proceed.\r\n\r\nYour license key required to activate the software will be sent to the Email ID you specify, so make sure you fill in a valid Email address.";
			err.ContainerControl = this;
			lblErr.ForeColor = Color.Maroon;
			lblErr.Location = new Point(358, 228);
			lblErr.Name = "lblErr";
			lblErr.Size = new Size(170, 33);
			lblErr.TabIndex = 10;
			pictureBox1.Cursor = Cursors.Hand;
			pictureBox1.Image = (Image)componentResourceManager.GetObject("pictureBox1.Image");
			pictureBox1.Location = new Point(10, 227);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new Size(167, 34);
			pictureBox1.TabIndex = 13;
			pictureBox1.TabStop = false;
			pictureBox1.Click += pictureBox1_Click;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.White;
			base.ClientSize = new Size(623, 263);
			base.Controls.Add(pictureBox1);
			base.Controls.Add(grpYourDet);
			base.Controls.Add(lblErr);
			base.Controls.Add(grpInfo);
			base.Controls.Add(btnPrev);
			base.Controls.Add(btnClose);
			base.Controls.Add(btnNext);
			base.Controls.Add(grpRegCode);
			base.Controls.Add(picSide);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "InfoBonus";
			base.StartPosition = FormStartPosition.CenterScreen;
			Text = "Info";
			((ISupportInitialize)picSide).EndInit();
			grpRegCode.ResumeLayout(false);
			grpRegCode.PerformLayout();
			grpInfo.ResumeLayout(false);
			grpYourDet.ResumeLayout(false);
			grpYourDet.PerformLayout();
			((ISupportInitialize)err).EndInit();
			((ISupportInitialize)pictureBox1).EndInit();
			ResumeLayout(false);
		}
	}
}
