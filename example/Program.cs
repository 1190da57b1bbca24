/*
 * Checks from the command line whether this copy may run. The first argument picks the licence,
 * bonus or trial check, which is given the shared pass. The purchase code is printed afterwards.
 */
using System;
using BridaRex;
using SecLicConst;

namespace Example
{
	/// <summary>
	/// A host program: asks the library whether this copy may run, as a licence, bonus or trial.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			// Any count other than four, or an unknown mode, prints usage and returns before a
			// PublicSys is made.
			if (args.Length != 4 || Array.IndexOf(new[] { "licence", "bonus", "trial" }, args[0]) < 0)
			{
				Console.WriteLine("Usage: Example.exe licence|bonus|trial COMPANY SOFTWARE SOFTWARE-ID");
				return;
			}
			string company = args[1], software = args[2], softID = args[3];
			PublicSys publicSys = new PublicSys();
			bool licensed;
			if (args[0] == "licence") licensed = publicSys.Authenticate(Globals.CodeName, software, softID, company);
			else if (args[0] == "bonus") licensed = publicSys.AuthenticateBonus(Globals.CodeName, software, softID, company);
			else licensed = publicSys.AuthenticateTrial(Globals.CodeName, software, softID, company);
			Console.WriteLine(licensed ? "This copy is licensed." : "This copy is not licensed.");
			Console.WriteLine("Purchase code: " + PublicSys.GetPurchaseCodeFromLocal(company, software));
		}
	}
}
