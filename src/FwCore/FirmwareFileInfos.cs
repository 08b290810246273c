using System.Collections.Generic;
using System.Globalization;

namespace FwCore
{
	/// <summary>
	/// A hex firmware file. A date left empty is taken from version control or the file.
	/// </summary>
	public class HexFileInfo
	{
		public string path;
		public string date;
		public string chip;
		public int customCodeFreqFragmentLen;

		public int Order { get; set; }

		public string CustomCodeFreqFragmentLenStr => customCodeFreqFragmentLen.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A device and its hex files, keyed by their order.
	/// </summary>
	public class FwDeviceInfo
	{
		public int Type { get; set; }
		public int SubType { get; set; }
		public byte Generation { get; set; }
		public string CustomDescription { get; set; }
		public SortedDictionary<int, HexFileInfo> HexFiles { get; } = new SortedDictionary<int, HexFileInfo>();
	}

	public class NxeFileInfo
	{
		public string path;
		public byte ver;
	}

	public class RipeFileInfo
	{
		public string path;
		public string chip;
	}

	public class CustomFreqFragmentFileInfo
	{
		public string Path { get; set; }
		public int CustomCode { get; set; }
		public string RusFrLen { get; set; }
	}

	public class UtilsFileInfo
	{
		public string path;
	}
}
