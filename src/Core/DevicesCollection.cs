using System.Linq;
using System.Reflection;
using Core.DeviceTypes;
using Localization;
using log4net;

namespace Core
{
	/// <summary>
	/// The device table: the devices that the firmware files are made for.
	/// </summary>
	public class DevicesCollection
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private static readonly DeviceDescription[] devices =
		{
			new DeviceDescription(22, 0, "RROP"),
			new DeviceDescription(22, 1, "BSL"),
			new DeviceDescription(22, 2, "BSHS"),
			new DeviceDescription(23, 0, "BR"),
			new DeviceDescription(23, 1, "RRS"),
			new DeviceDescription(23, 2, "BR3"),
			new DeviceDescription(24, 0, "PU"),
			new DeviceDescription(24, 3, "WEB"),
			new DeviceDescription(25, 0, "BVI"),
			new DeviceDescription(25, 3, "BU"),
			new DeviceDescription(25, 4, "BUPA"),
			new DeviceDescription(25, 6, "BU I2"),
			new DeviceDescription(25, 7, "BUPA I2"),
			new DeviceDescription(26, 0, "RS"),
			new DeviceDescription(26, 4, "PPI"),
		};

		/// <summary>
		/// A code missing from the table gives an unknown device that keeps the type and subtype
		/// asked for.
		/// </summary>
		public DeviceDescription GetDeviceDescription(int type, int subType)
		{
			var device = devices.FirstOrDefault(d => d.Type == type && d.SubType == subType);
			if (device == null)
			{
				log.Warn($"Неизвестное устройство {type}/{subType}");
				device = new DeviceDescription(type, subType, LocString.KeyToString("@+Неизвестное устройство"));
			}
			return device;
		}
	}
}
