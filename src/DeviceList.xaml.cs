/*
 * A list item for one discovered device, showing its name ("No Name" when null or empty) and its
 * IP address. A " *" is appended when the device is free.
 */
using System.Windows;
using System.Windows.Controls;
using System.Net;

namespace NorriTro
{
	/// <summary>
	/// deviceList.xaml の相互作用ロジック
	/// </summary>
	public partial class deviceList : UserControl
	{
		// キーワードの長さ
		private int keywordLength;

		public IPAddress ipAddress
		{ get; private set; }
		public bool connected
		{ get; set; }
		public bool free
		{ get; set; }

		public deviceList(string name, int keyLength, IPAddress adr, bool bFree)
		{
			InitializeComponent();
			ipAddress = adr;
			// A keyword length of zero marks the device free whatever bFree says.
			free = bFree || (keyLength == 0);
			keywordLength = keyLength;
			deviceName.Content = (name == null || name.Length == 0) ? "No Name" : name;
			connected = false;
			label1.Content = ipAddress.ToString();
			if (free) {
				label1.Content += " *";
			}
		}

		public deviceList()
		{
			InitializeComponent();
			ipAddress = IPAddress.Any;
			free = false;
			keywordLength = 0;
			deviceName.Content = "No Name";
			connected = false;
			label1.Content = ipAddress.ToString();
		}

		public int getKeywordLength()
		{
			return keywordLength;
		}
	}
}
