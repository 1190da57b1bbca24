/*
 * Calls PublicSys directly, with no dialog, against files that Host.Register writes and the local
 * service that refuses every request. Tests that write files use their own company name, so one
 * test's registration never reaches another's lookup.
 */
using System.IO;
using BridaRex;
using SecLicConst;
using Xunit;

namespace Licensing.Tests
{
	/// <summary>
	/// The checks, the registration file and the service calls, as a host program calls them.
	/// </summary>
	public class PublicSysTests : IClassFixture<Host>
	{
		[Fact]
		public void AuthenticateRefusesAWrongPass()
		{
			Assert.False(new PublicSys().Authenticate("not the pass", "Editor", "ED-1", "PassCo"));
		}

		[Fact]
		public void PurchaseCodeIsReadFromTheRegistrationFile()
		{
			Host.Register("FileCo", "Editor", "001122334455\nSALE-7\nED-1");
			Assert.Equal("SALE-7", PublicSys.GetPurchaseCodeFromLocal("FileCo", "Editor"));
			// A software name with no file under the company gives the empty string rather than an
			// error.
			Assert.Equal("", PublicSys.GetPurchaseCodeFromLocal("FileCo", "Viewer"));
		}

		[Fact]
		public void OnlineLicenceCheckPostsTheRegistrationAndFailsOnTheRefusal()
		{
			string before = Host.ServiceLog.ToString();
			Assert.False(PublicSys.IsOnlineLicenseValid("OnlineCo", "Editor"));
			// With no registration file the check returns false without posting anything, so the
			// log stays unchanged.
			Assert.Equal(before, Host.ServiceLog.ToString());

			Host.Register("OnlineCo", "Editor", "001122334455\nSALE-7\nED-1");
			Assert.False(PublicSys.IsOnlineLicenseValid("OnlineCo", "Editor"));
			Assert.Contains("/api/islicensevalid macaddr=001122334455&salecode=SALE-7&prodcode=ED-1 -> false", Host.ServiceLog.ToString());
		}

		[Fact]
		public void RefusedRegistrationLeavesTheFileAsItWas()
		{
			string path = Host.Register("RegisterCo", "Editor", "001122334455\nSALE-7\nED-1");
			string before = File.ReadAllText(path);
			Assert.False(PublicSys.RegisterSoftware("665544332211", "SALE-8", "ED-1", "Ann", "ann@example.com", "RegisterCo", "Editor"));
			// The file is compared as text: a refused registration must not overwrite it.
			Assert.Equal(before, File.ReadAllText(path));
			Assert.Contains("/api/registersoftwarenew macaddr=665544332211&salecode=SALE-8&prodcode=ED-1&custname=Ann&custemail=ann@example.com -> false", Host.ServiceLog.ToString());
		}

		[Fact]
		public void CodeAndSaleRequestsFailOnTheRefusal()
		{
			Assert.False(PublicSys.IsSaleOpen("SALE-7"));
			Assert.False(PublicSys.CreateBonusCode("Ann", "ann@example.com", "ED-1"));
			Assert.False(PublicSys.CreateTrialCode("Ann", "ann@example.com", "ED-1", "001122334455"));
			// Only the trial request's log line is checked; it shows the posted field order, with
			// the MAC last.
			Assert.Contains("/api/createtrialcode custname=Ann&custemail=ann@example.com&prodcode=ED-1&macaddr=001122334455 -> false", Host.ServiceLog.ToString());
		}
	}
}
