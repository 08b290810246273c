/*
 * Checks the v3 manifests that CreateV2 writes. The manifest <name>_info_v3.xml lists products
 * with their hexes in order, plus one list per other file kind. The site XML <name>_v3.xml repeats
 * products with each hex's revision, date and order. It also checks that two devices of one name
 * stop packing.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FwCore;
using Xunit;

namespace FwUtils.Tests
{
	public class CreateV2Tests : TempFolder
	{
		/// <summary>
		/// Dates are short strings in the current culture, compared as text with the XML
		/// attributes.
		/// </summary>
		private static readonly string march = new DateTime(2026, 3, 1).ToShortDateString();
		private static readonly string april = new DateTime(2026, 4, 1).ToShortDateString();
		private static readonly string may = new DateTime(2026, 5, 1).ToShortDateString();

		/// <summary>
		/// Adds exactly one file of each other kind so that each list has a single entry.
		/// </summary>
		private void CreateV2(params FwDeviceInfo[] devices)
		{
			FirmwareCreator.CreateV2(devices,
				new[] { new NxeFileInfo { path = Write("rrop.nxe", "NXE"), ver = 5 } },
				new[] { new RipeFileInfo { path = Write("ripe.hex", ":00000001FF"), chip = "R" } },
				new[] { new CustomFreqFragmentFileInfo { Path = Write("freq_1.hex", ":00000001FF"), CustomCode = 7, RusFrLen = "12" } },
				new[] { new UtilsFileInfo { path = Write("util.hex", ":040000810079012CD5") } },
				Path.Combine(dir, "fw.mlp"), "http://localhost/fw.mlp", "fw", "fw.xml", null);
		}

		[Fact]
		public void CreateV2WritesManifestsThatListEachDeviceWithItsHexesInOrder()
		{
			var bu = new FwDeviceInfo { Type = 25, SubType = 3 };
			bu.HexFiles[0] = new HexFileInfo { path = Write("bu_lon.hex", ":020000807907FE"), date = march, chip = "M1" };
			bu.HexFiles[1] = new HexFileInfo { path = Write("bu_boot.hex", ":00000001FF"), Order = 1 };
			var bupa = new FwDeviceInfo { Type = 25, SubType = 4, Generation = 1, CustomDescription = "два чипа" };
			// Keys are inserted as 2 then 1. The sorted dictionary still yields bupa_a first, as
			// the expected hex order shows.
			bupa.HexFiles[2] = new HexFileInfo { path = Write("bupa_b.hex", ":020000809905E0"), date = april, chip = "M2", Order = 2 };
			bupa.HexFiles[1] = new HexFileInfo { path = Write("bupa_a.hex", ":020000809905E0"), date = may, chip = "M1", Order = 1 };

			CreateV2(bu, bupa);

			var firmware = XDocument.Load(Path.Combine(dir, "fw_info_v3.xml")).Root.Element("Firmware");
			var products = firmware.Element("SubProducts").Elements().ToArray();
			// Generation 1 gives the element name Product_G1, and the default Generation gives
			// plain Product.
			Assert.Equal(new[] { "Product", "Product_G1" }, products.Select(product => product.Name.LocalName));
			Assert.Equal("BU 25 3", $"{products[0].Attribute("Name").Value} {products[0].Attribute("Type").Value} {products[0].Attribute("Subtype").Value}");
			// The product's date is May, the Order 1 hex's date and the later of the two.
			Assert.Equal(may, (string)products[1].Attribute("Date"));
			Assert.Equal("два чипа", (string)products[1].Attribute("Desc"));
			Assert.Equal(new[] { "bupa_a.hex", "bupa_b.hex" }, products[1].Elements("Hex").Select(hex => (string)hex.Attribute("Path")));
			// Each other file kind sits in its own list and is referenced by file name only.
			Assert.Equal(new[] { "rrop.nxe", "ripe.hex", "freq_1.hex", "util.hex" },
				new[] { "NxeFiles", "RipeFiles", "FreqFragments", "UtilFiles" }.Select(list => (string)firmware.Element(list).Elements().Single().Attribute("Path")));
			var site = XDocument.Load(Path.Combine(dir, "fw_v3.xml")).Root.Element("SubProducts").Elements().ToArray();
			Assert.Equal(new[] { "BU", "BUPA" }, site.Select(product => (string)product.Attribute("Name")));
			// Both BUPA hexes show revision 5 from their records, with their own date and order.
			Assert.Equal(new[] { $"5 {may} 1", $"5 {april} 2" },
				site[1].Elements("Hex").Select(hex => $"{hex.Attribute("Revision").Value} {hex.Attribute("Date").Value} {hex.Attribute("Order").Value}"));
		}

		[Fact]
		public void TwoDevicesOfOneNameStopThePackingWithExitCode11()
		{
			try
			{
				var exception = Assert.Throws<ArgumentException>(() =>
					CreateV2(new FwDeviceInfo { Type = 25, SubType = 3 }, new FwDeviceInfo { Type = 25, SubType = 3 }));

				Assert.Contains("заполните поле Desc в files.xml", exception.Message);
				// Environment.ExitCode is process-wide, so finally sets it back to 0 to keep the
				// test run's result clean.
				Assert.Equal(11, Environment.ExitCode);
			}
			finally
			{
				Environment.ExitCode = 0;
			}
		}
	}
}
