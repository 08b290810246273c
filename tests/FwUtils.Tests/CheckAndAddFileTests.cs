/*
 * Feeds CheckAndAddFile one in-memory hex file at a time and checks the rows it appends to the
 * list. A row holds the file name, the revision and, when a device is expected, a device name. The
 * descriptions come from the shared DevFactory table.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Core;
using Core.DeviceTypes;
using Xunit;

namespace FwUtils.Tests
{
	public class CheckAndAddFileTests
	{
		private static readonly DevicesCollection devices = DevFactory.Instance.GetDevicesCollection();

		/// <summary>
		/// Lines are joined with "\n" and ASCII-encoded, and the list starts empty, so the result
		/// holds only this call's rows.
		/// </summary>
		private static List<object[]> Check(DeviceDescription expected, params string[] lines)
		{
			var list = new List<object[]>();
			var stream = new MemoryStream(Encoding.ASCII.GetBytes(string.Join("\n", lines)));
			FirmwareCreator.CheckAndAddFile("fw.hex", stream, expected, ref list);
			return list;
		}

		[Fact]
		public void AHexOfTheExpectedDeviceGetsARow()
		{
			DeviceDescription bu = devices.GetDeviceDescription(25, 3);

			// The BU record gives one row with revision 7. A record naming another device (BUPA,
			// as the unknown-device test shows) adds no row when BU is expected.
			Assert.Equal(new[] { new object[] { "fw.hex", "7", "BU" } }, Check(bu, ":020000807907FE", ":00000001FF"));
			Assert.Empty(Check(bu, ":020000809905E0"));
		}

		[Fact]
		public void ExpectedRrsTakesFilesTaggedBrOrBr3()
		{
			DeviceDescription rrs = devices.GetDeviceDescription(23, 1);

			// Both records are listed under the expected RRS name, each with its own revision, 9
			// and 4.
			Assert.Equal(new[] { new object[] { "fw.hex", "9", "RRS" } }, Check(rrs, ":080400000000000017000900D4"));
			Assert.Equal(new[] { new object[] { "fw.hex", "4", "RRS" } }, Check(rrs, ":02000080570423"));
		}

		[Fact]
		public void WithNoKnownDeviceTheFileIsListedAsItIs()
		{
			// Code 255/255 is not in the table, so the file is listed under its own device name.
			// With null expected, the row has only the name and "0". A file that is not hex adds
			// nothing.
			Assert.Equal(new[] { new object[] { "fw.hex", "5", "BUPA" } }, Check(devices.GetDeviceDescription(255, 255), ":020000809905E0"));
			Assert.Equal(new[] { new object[] { "fw.hex", "0" } }, Check(null, ":020000809905E0"));
			Assert.Empty(Check(null, "not a hex"));
		}
	}
}
