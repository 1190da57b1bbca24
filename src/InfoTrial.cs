namespace BridaRex
{
	/// <summary>
	/// The trial wizard: the details step asks the service for a trial code tied to this machine;
	/// the code step and registration are Info's.
	/// </summary>
	public class InfoTrial : Info
	{
		public InfoTrial(string softID, string softwareName, string companyname)
			: base(softID, softwareName, companyname)
		{
		}

		protected override bool SendRegCode()
		{
			return PublicSys.CreateTrialCode(txtName.Text, txtEmail.Text, prodCode, SysBasic.SysBasic.GetNetworkAdapterDetail().MACAddress);
		}
	}
}
