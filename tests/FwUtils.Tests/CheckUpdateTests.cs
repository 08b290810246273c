/*
 * Tests CheckUpdate and GetSubProducts with packages that CreateV2 builds in the test's temp
 * folder. The local side is an in-memory zip holding only the local manifest. The server side is a
 * FakeDownloader whose SubProducts are read from the server's site XML. Reports are checked
 * through their " - " product lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using FwCore;
using FwCore.Compression;
using Xunit;

namespace FwUtils.Tests
{
	public class CheckUpdateTests : TempFolder
	{
		/// <summary>
		/// Fixed dates, so every February hex is newer than every January one.
		/// </summary>
		private static readonly DateTime january = new DateTime(2026, 1, 10);
		private static readonly DateTime february = new DateTime(2026, 2, 10);

		/// <summary>
		/// Builds a device with one hex whose type record ORs type with subtype shifted left by 5,
		/// then writes 01 and a checksum that makes the record's bytes sum to zero mod 256. For
		/// 25/3: 25 | 96 = 0x79, 0x83 + 0x79 = 0xFC, so the checksum is 0x04.
		/// </summary>
		private FwDeviceInfo Device(int type, int subType, DateTime date, string desc = null)
		{
			int typeByte = type | subType << 5;
			// The date in the file name keeps local and server hexes of one code from overwriting
			// each other in the shared folder.
			string hex = Write($"{type}_{subType}_{date:MMdd}.hex", $":02000080{typeByte:X2}01{(0x100 - (0x83 + typeByte) & 0xFF):X2}");
			var device = new FwDeviceInfo { Type = type, SubType = subType, CustomDescription = desc };
			// The date is in the current culture's short form, the same form the expected report
			// text uses.
			device.HexFiles[0] = new HexFileInfo { path = hex, date = date.ToShortDateString() };
			return device;
		}

		/// <summary>
		/// There are no other file kinds and the URL is empty. The name gives &lt;name&gt;.mlp and
		/// the manifest name, and the site XML is &lt;name&gt;.xml. They are read back as
		/// &lt;name&gt;_info_v3.xml and &lt;name&gt;_v3.xml.
		/// </summary>
		private void CreateV2(string name, params FwDeviceInfo[] devices)
		{
			FirmwareCreator.CreateV2(devices, new NxeFileInfo[0], new RipeFileInfo[0], new CustomFreqFragmentFileInfo[0],
				new UtilsFileInfo[0], Path.Combine(dir, name + ".mlp"), "", name, name + ".xml", null);
		}

		/// <summary>
		/// Disposing the writer finishes the zip while the stream stays open, so the stream can be
		/// rewound and reopened for reading.
		/// </summary>
		private ZipStorer LocalPackage(string manifest)
		{
			var stream = new MemoryStream();
			using (ZipStorer zip = ZipStorer.Create(stream, ""))
			{
				zip.AddFile(ZipStorer.Compression.Deflate, Path.Combine(dir, manifest), manifest, "");
			}
			stream.Position = 0;
			return ZipStorer.Open(stream, FileAccess.Read);
		}

		/// <summary>
		/// Date is a day ahead so the server package counts as newer. ErrorText is what CheckUpdate
		/// hands back when no update applies.
		/// </summary>
		private FakeDownloader Server(string siteXml)
		{
			var doc = new XmlDocument();
			doc.Load(Path.Combine(dir, siteXml));
			return new FakeDownloader
			{
				UpdateAvailable = true,
				Date = DateTime.Now.AddDays(1),
				SubProducts = FirmwareCreator.GetSubProducts(doc.SelectSingleNode("/Info/SubProducts"), siteXml),
				ErrorText = "Обновлений нет",
			};
		}

		private static string[] ProductLines(string report)
		{
			return report.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Where(line => line.StartsWith(" - ")).ToArray();
		}

		[Fact]
		public void CheckUpdateReportsTheLocalProductsThatAreNewerOnTheServer()
		{
			// BU is newer on the server, PU has the same date, and RS exists only there, so only
			// BU is expected.
			CreateV2("local", Device(25, 3, january), Device(24, 0, january));
			CreateV2("server", Device(25, 3, february), Device(24, 0, january), Device(26, 0, february));

			var (updateAvailable, report) = FirmwareCreator.CheckUpdate(LocalPackage("local_info_v3.xml"), Server("server_v3.xml"));

			Assert.True(updateAvailable);
			Assert.Equal(new[] { $" - BU ({february.ToShortDateString()})" }, ProductLines(report));
		}

		[Fact]
		public void WithoutANewerServerPackageTheDownloaderAnswers()
		{
			CreateV2("local", Device(25, 3, january));
			CreateV2("server", Device(25, 3, february));
			FakeDownloader notLater = Server("server_v3.xml");
			// One downloader is dated in the past and the other has no update available. Both give
			// the downloader's ErrorText.
			notLater.Date = DateTime.Now.AddDays(-1);
			FakeDownloader unavailable = Server("server_v3.xml");
			unavailable.UpdateAvailable = false;

			Assert.Equal((false, "Обновлений нет"), FirmwareCreator.CheckUpdate(LocalPackage("local_info_v3.xml"), notLater));
			Assert.Equal((false, "Обновлений нет"), FirmwareCreator.CheckUpdate(LocalPackage("local_info_v3.xml"), unavailable));
			// With no local package, or one without the v3 manifest, the result is true with an
			// empty report.
			Assert.Equal((true, ""), FirmwareCreator.CheckUpdate(null, Server("server_v3.xml")));
			Assert.Equal((true, ""), FirmwareCreator.CheckUpdate(LocalPackage("local_info.xml"), Server("server_v3.xml")));
		}

		[Fact]
		public void AManifestWithOneProductTwiceIsReported()
		{
			Write("dup_info_v3.xml", $"<Firmwares><Firmware Date=\"{DateTime.Now}\"><SubProducts>",
				"<Product Name=\"BU\" /><Product Name=\"BU\" />", "</SubProducts></Firmware></Firmwares>");

			// The default downloader offers no update, yet the result is the duplicate message,
			// not its empty ErrorText.
			var result = FirmwareCreator.CheckUpdate(LocalPackage("dup_info_v3.xml"), new FakeDownloader());

			Assert.Equal((false, "Манифест dup_info_v3.xml содержит один подпродукт дважды"), result);
		}

		[Fact]
		public void PastTenProductsTheReportGivesHowManyMore()
		{
			// Twelve devices of one code are kept apart by their descriptions. The report lists
			// ten of them and ends with how many are left.
			CreateV2("local", Enumerable.Range(1, 12).Select(i => Device(25, 3, january, i.ToString())).ToArray());
			CreateV2("server", Enumerable.Range(1, 12).Select(i => Device(25, 3, february, i.ToString())).ToArray());

			var (_, report) = FirmwareCreator.CheckUpdate(LocalPackage("local_info_v3.xml"), Server("server_v3.xml"));

			Assert.Equal(10, ProductLines(report).Length);
			Assert.EndsWith("и ещё 2" + Environment.NewLine, report);
		}

		[Fact]
		public void GetSubProductsReadsBackWhatCreateV2Wrote()
		{
			FwDeviceInfo bupa = Device(25, 4, january);
			// The hex at key 0 gets Order 2 and the one at key 1 gets Order 1, so reading back
			// must sort by Order, not by key.
			bupa.HexFiles[0].Order = 2;
			bupa.HexFiles[1] = new HexFileInfo { path = bupa.HexFiles[0].path, date = february.ToShortDateString(), Order = 1 };
			CreateV2("fw", bupa);
			var doc = new XmlDocument();
			doc.Load(Path.Combine(dir, "fw_info_v3.xml"));

			var product = FirmwareCreator.GetSubProducts(doc.SelectSingleNode("/Firmwares/Firmware/SubProducts"), "fw_info_v3.xml").Values.Single();

			// LocKey has DeviceDescription's "@+" form. Date is February, the Order 1 hex's date,
			// which is also the later one.
			Assert.Equal((25, 4, "@+BUPA", february), (product.Type, product.SubType, product.LocKey, product.Date));
			Assert.Equal(new[] { 1, 2 }, product.Hexes.Select(hex => hex.Order));
		}
	}
}
