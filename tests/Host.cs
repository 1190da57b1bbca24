using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SecLicConst;
using SecurityLic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Licensing.Tests
{
	/// <summary>
	/// What a host program's machine gives the library: an AppData folder of the tests' own, the
	/// licensing service stand-in on the port App.config names, and a user at the dialogs. Test
	/// classes take it as a fixture, so that all of it is set before their first test.
	/// </summary>
	public class Host
	{
		/// <summary>What the stand-in printed: one line for each request it answered.</summary>
		public static readonly StringWriter ServiceLog = new StringWriter();

		static Host()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "licensing-tests-" + Guid.NewGuid().ToString("N")));
			Console.SetOut(TextWriter.Synchronized(ServiceLog));
			new Thread(() => LicensingServiceStub.Program.Main(new[] { new Uri(Globals.ApiUrl).Port.ToString() })) { IsBackground = true }.Start();
			while (ServiceLog.ToString() == "")
			{
				Thread.Sleep(10);
			}
		}

		/// <summary>Writes the registration file where PublicSys looks for it; returns its path.</summary>
		public static string Register(string company, string software, string lines)
		{
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), company, software);
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, software + ".dat");
			File.WriteAllText(path, new Security(Globals.GoodCode).EncryptData(lines));
			return path;
		}

		/// <summary>
		/// Runs a check as a host program does and, once the dialog it opens shows, hands that
		/// dialog to the user's steps, which end by closing it. Returns the check's result.
		/// </summary>
		public static bool AtDialog(Func<bool> check, Action<Form> steps)
		{
			Exception failure = null;
			bool shown = false;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += (sender, e) =>
			{
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open.Visible);
				if (form == null) return;
				timer.Stop();
				shown = true;
				try
				{
					steps(form);
				}
				catch (Exception ex)
				{
					failure = ex;
					form.Close();
				}
			};
			timer.Start();
			bool result = check();
			timer.Dispose();
			if (failure != null) throw new Exception("At the dialog: " + failure.Message, failure);
			Assert.True(shown, "No dialog opened.");
			return result;
		}

		public static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true).Single();
		}

		public static void Click(Form form, string button)
		{
			Find<Button>(form, button).PerformClick();
		}
	}
}
