/*
 * Drives each wizard through Host.AtDialog: the check runs on the test thread while the timer
 * hands the visible dialog to the steps, which click through the panels and close it. The
 * assertions then read the check's result and the refusing service's log lines.
 */
using System.Windows.Forms;
using BridaRex;
using SecLicConst;
using Xunit;

namespace Licensing.Tests
{
	/// <summary>
	/// Each check as a host program calls it, with a user at the dialog that PublicSys opens.
	/// </summary>
	public class DialogTests : IClassFixture<Host>
	{
		/// <summary>
		/// Sets both detail fields; with the email left empty, Next stays on the details panel with
		/// an error, as the first test shows.
		/// </summary>
		private static void FillDetails(Form form)
		{
			Host.Find<TextBox>(form, "txtName").Text = "Ann";
			Host.Find<TextBox>(form, "txtEmail").Text = "ann@example.com";
		}

		[Fact]
		public void LicenceWizardEndsOnTheInvalidPanelWhenTheSaleIsRefused()
		{
			bool licensed = Host.AtDialog(() => new PublicSys().Authenticate(Globals.CodeName, "Editor", "ED-1", "LicenceCo"), form =>
			{
				Assert.IsType<Info>(form);
				Assert.Equal("Activate Editor", form.Text);
				Host.Find<TextBox>(form, "txtName").Text = "Ann";
				Host.Click(form, "btnNext");
				Assert.Equal("Please type your email address.", Host.Find<Label>(form, "lblErr").Text);
				Assert.True(Host.Find<GroupBox>(form, "grpYourDet").Visible);

				FillDetails(form);
				Host.Click(form, "btnNext");
				Assert.True(Host.Find<GroupBox>(form, "grpRegCode").Visible);

				// The code step sends this code to issaleopen; the refusal lands on the
				// information panel with Next disabled, so the steps close the form.
				Host.Find<TextBox>(form, "txtRegCode").Text = "SALE-7";
				Host.Click(form, "btnNext");
				Assert.True(Host.Find<GroupBox>(form, "grpInfo").Visible);
				Assert.False(Host.Find<Button>(form, "btnNext").Enabled);
				Host.Click(form, "btnClose");
			});
			Assert.False(licensed);
			Assert.Contains("/api/issaleopen salecode=SALE-7 -> false", Host.ServiceLog.ToString());
		}

		[Fact]
		public void BonusWizardStaysOnTheDetailsWhenTheCodeIsRefused()
		{
			bool licensed = Host.AtDialog(() => new PublicSys().AuthenticateBonus(Globals.CodeName, "Editor", "ED-1", "BonusCo"), form =>
			{
				Assert.IsType<InfoBonus>(form);
				FillDetails(form);
				Host.Click(form, "btnNext");
				// The refused bonus-code request keeps the details panel showing instead of moving
				// on.
				Assert.True(Host.Find<GroupBox>(form, "grpYourDet").Visible);
				Host.Click(form, "btnClose");
			});
			Assert.False(licensed);
			Assert.Contains("/api/createbonuscode custname=Ann&custemail=ann@example.com&prodcode=ED-1 -> false", Host.ServiceLog.ToString());
		}

		[Fact]
		public void TrialPromptsOnAFirstRunAndEndsWhenExpired()
		{
			Assert.False(Host.AtDialog(() => new PublicSys().AuthenticateTrial(Globals.CodeName, "Editor", "ED-1", "TrialCo"), form =>
			{
				Assert.IsType<InfoTrial>(form);
				Host.Click(form, "btnClose");
			}));

			// A registration file holding a MAC, a sale code and a product code makes the second
			// run ask istrialvalid, and its expired answer opens TrialExpired instead of the
			// wizard.
			Host.Register("TrialCo", "Editor", "001122334455\nSALE-7\nED-1");
			Assert.False(Host.AtDialog(() => new PublicSys().AuthenticateTrial(Globals.CodeName, "Editor", "ED-1", "TrialCo"), form =>
			{
				Assert.IsType<TrialExpired>(form);
				Host.Click(form, "btnClose");
			}));
			Assert.Contains("/api/istrialvalid macaddr=001122334455&salecode=SALE-7&prodcode=ED-1 -> expired", Host.ServiceLog.ToString());
		}
	}
}
