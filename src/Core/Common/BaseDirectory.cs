using System;

namespace Core.Common
{
	public static class BaseDirectory
	{
		/// <summary>
		/// The directory the program runs from.
		/// </summary>
		public static string GetPath()
		{
			return AppDomain.CurrentDomain.BaseDirectory;
		}
	}
}
