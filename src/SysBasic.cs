using System.Linq;
using System.Net.NetworkInformation;

namespace SysBasic
{
	/// <summary>
	/// Facts about this machine that a registration is tied to.
	/// </summary>
	public static class SysBasic
	{
		public class NetworkAdapterDetail
		{
			public string MACAddress;
		}

		/// <summary>
		/// The first adapter that is up, is not loopback and has a hardware address. MACAddress is
		/// "" when there is none.
		/// </summary>
		public static NetworkAdapterDetail GetNetworkAdapterDetail()
		{
			NetworkInterface adapter = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(nic => nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && nic.GetPhysicalAddress().GetAddressBytes().Length > 0);
			return new NetworkAdapterDetail { MACAddress = adapter == null ? "" : adapter.GetPhysicalAddress().ToString() };
		}
	}
}
