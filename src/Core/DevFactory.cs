/*
 * Gives every caller one shared DevicesCollection through the static Instance, created once.
 */
namespace Core
{
	public class DevFactory
	{
		public static DevFactory Instance { get; } = new DevFactory();

		private readonly DevicesCollection devicesCollection = new DevicesCollection();

		public DevicesCollection GetDevicesCollection()
		{
			return devicesCollection;
		}
	}
}
