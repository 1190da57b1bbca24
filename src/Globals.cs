using System.Configuration;

namespace SecLicConst
{
	/// <summary>
	/// Constants shared by PublicSys and the wizards, and the licensing service's address.
	/// </summary>
	public static class Globals
	{
		/// <summary>The pass a host program hands to PublicSys.Authenticate and AuthenticateBonus.</summary>
		public const string CodeName = "PublicSys-Host-Pass";

		/// <summary>The key every Security object is made with; it encrypts the registration file.</summary>
		public const string GoodCode = "PublicSys-Registration-File";

		/// <summary>
		/// Base address of the licensing service, from the host program's config file
		/// (appSettings, key ApiUrl). Each call adds its method's name.
		/// </summary>
		public static readonly string ApiUrl = ConfigurationManager.AppSettings["ApiUrl"] ?? "https://customerapi.licensing.example/api/";
	}
}
