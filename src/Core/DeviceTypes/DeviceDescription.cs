namespace Core.DeviceTypes
{
	/// <summary>
	/// A device by type and subtype. Its name stands for itself as a localization key.
	/// </summary>
	public class DeviceDescription
	{
		public int Type { get; }
		public int SubType { get; }
		public string Name { get; }
		public string NameLocKey { get; }

		public DeviceDescription(int type, int subType, string name)
		{
			Type = type;
			SubType = subType;
			Name = name;
			NameLocKey = "@+" + name;
		}
	}
}
