using System;
using System.IO;

namespace FwUtils.Tests
{
	/// <summary>
	/// A folder of its own for each test, removed after it.
	/// </summary>
	public abstract class TempFolder : IDisposable
	{
		protected readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

		protected string Write(string name, params string[] lines)
		{
			string path = Path.Combine(dir, name);
			File.WriteAllLines(path, lines);
			return path;
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}
	}
}
