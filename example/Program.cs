using System;
using System.IO;
using System.Linq;

namespace FwUtils.Example
{
	/// <summary>
	/// Packs the hex files named on the command line into firmware.mlp in the given folder and
	/// prints the site XML.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.WriteLine("Использование: FwUtilsExample.exe <папка> <файл.hex>...");
				return;
			}

			string dir = Directory.CreateDirectory(args[0]).FullName;
			FirmwareCreator.Create(args.Skip(1).Select(Path.GetFullPath), Path.Combine(dir, "firmware.mlp"),
				"http://localhost/firmware.mlp", "firmware", "firmware.xml", null);
			Console.WriteLine(File.ReadAllText(Path.Combine(dir, "firmware.xml")));
		}
	}
}
