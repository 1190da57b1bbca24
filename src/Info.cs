namespace BridaRex
{
	/// <summary>
	/// The full-licence wizard. Its code comes with the purchase, so the details step sends
	/// nothing, and the code is registered as a software sale.
	/// </summary>
	public class Info : InfoBonus
	{
		public Info(string softID, string softwareName, string companyname)
			: base(softID, softwareName, companyname)
		{
		}

		protected override bool SendRegCode()
		{
			return true;
		}

		/// <summary>
		/// On success the key is this adapter's MAC address string; on failure it is "".
		/// </summary>
		protected override string RegisterBonus()
		{
			string text = SysBasic.SysBasic.GetNetworkAdapterDetail().MACAddress;
			if (PublicSys.RegisterSoftware(text, txtRegCode.Text, prodCode, txtName.Text, txtEmail.Text, companyname, softName))
			{
				return text;
			}
			return "";
		}
	}
}
