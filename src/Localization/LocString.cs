using System.Resources;

namespace Localization
{
	/// <summary>
	/// Texts by key from the string table Strings.resx.
	/// </summary>
	public static class LocString
	{
		private static readonly ResourceManager strings =
			new ResourceManager("FwUtils.Localization.Strings", typeof(LocString).Assembly);

		/// <summary>
		/// "@+" marks a key whose text stands for itself: the rest of the key is looked up in the
		/// table and returned as it is when the table has no entry.
		/// </summary>
		public static string KeyToString(string key)
		{
			string text = key.StartsWith("@+") ? key.Substring(2) : key;
			return strings.GetString(text) ?? text;
		}
	}
}
