/*
 * Checks that Create turns hex files into an encrypted .mlp package, a manifest <name>_info.xml
 * and a site XML. The site XML gives the package's size and MD5. The tests also cover how single
 * records map to device, revision and date, and that an svn last-changed date replaces the date
 * given.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using FwCore;
using Xunit;

namespace FwUtils.Tests
{
	public class CreateTests : TempFolder
	{
		[Fact]
		public void CreatePacksHexesIntoAnEncryptedPackageWithManifestAndSiteXml()
		{
			// Two valid hexes, a non-hex .nxe and an unreadable file are passed as plain paths.
			var hexes = new[]
			{
				Write("bu_lon.hex", ":020000807907FE", ":00000001FF"),
				Write("br_lon.hex", ":080400000000000017000C00D1", ":00000001FF"),
				Write("rrop.nxe", "NXE"),
				Write("bad.hex", "not a hex"),
			};
			string mlp = Path.Combine(dir, "fw.mlp");

			// Create still returns true with the unusable inputs in the list.
			Assert.True(FirmwareCreator.Create(hexes, mlp, "http://localhost/fw.mlp", "fw", "fw.xml", "style.xsl"));

			var products = File.ReadAllLines(Path.Combine(dir, "fw_info.xml")).Where(line => line.Contains("<Product ")).ToArray();
			// Only three products come out, and the BR record yields both a BR and an RRS line.
			Assert.Equal(3, products.Length);
			Assert.Contains("Name=\"BU\" Revision=\"7\"", products[0]);
			Assert.Contains("Name=\"BR\" Revision=\"12\"", products[1]);
			Assert.Contains("Name=\"RRS\" Revision=\"12\"", products[2]);
			byte[] package = File.ReadAllBytes(mlp);
			// A plain zip would start with "PK", so the package on disk is not a bare zip.
			Assert.NotEqual("PK", Encoding.ASCII.GetString(package, 0, 2));
			string site = File.ReadAllText(Path.Combine(dir, "fw.xml"));
			Assert.Contains("href=\"style.xsl\"", site);
			XElement info = XDocument.Parse(site).Root;
			// Size and MD5 describe the .mlp bytes; MD5 is in BitConverter's hyphenated hex form.
			Assert.Equal(package.Length.ToString(), info.Attribute("Size").Value);
			using (MD5 md5 = MD5.Create())
			{
				Assert.Equal(BitConverter.ToString(md5.ComputeHash(package)), info.Attribute("MD5").Value);
			}
		}

		[Theory]
		[InlineData("util.hex", ":040000810079012CD5", "Name=\"BU\" Revision=\"300\"")]
		[InlineData("pu.hex", ":080800000000000018000300D5", "Name=\"PU\" Revision=\"3\"")]
		[InlineData("tablo_bs.hex", ":02000080B905C0", "Name=\"Табло-БС\" Revision=\"5\"")]
		public void RecordsGiveTheDeviceAndRevision(string fileName, string record, string product)
		{
			// The given date appears unchanged in the manifest when no version control date is
			// found.
			var hex = new HexFileInfo { path = Write(fileName, record), date = "01.02.2003" };

			FirmwareCreator.Create(new[] { hex }, Path.Combine(dir, "fw.mlp"), "", "fw", "fw.xml", null);

			Assert.Contains($"{product} Date=\"01.02.2003\"", File.ReadAllText(Path.Combine(dir, "fw_info.xml")));
		}

		[Fact]
		public void SvnLastChangedDateWinsOverTheGivenDate()
		{
			string repo = Path.Combine(dir, "repo");
			string workingCopy = Path.Combine(dir, "wc");
			// Builds a throwaway svn repository and working copy so the hex has a last-changed
			// date.
			ExternalProgramStart.StartOneString("svnadmin", $"create \"{repo}\"");
			ExternalProgramStart.StartOneString("svn", $"checkout file://{repo} \"{workingCopy}\"");
			string hex = Write("wc/bu_lon.hex", ":020000807907FE");
			ExternalProgramStart.StartOneString("svn", $"add \"{hex}\"");
			ExternalProgramStart.StartOneString("svn", $"commit -m hex \"{workingCopy}\"");
			// The svn date is reparsed into the short date form the manifest uses.
			string svnDate = DateTime.Parse(ExternalProgramStart.StartOneString("svn", $"info --show-item last-changed-date \"{hex}\"")).ToShortDateString();
			string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));
			string path = Environment.GetEnvironmentVariable("PATH");
			// Puts the stubs folder first on PATH only while Create runs; finally restores it for
			// the other tests.
			Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + path);
			try
			{
				FirmwareCreator.Create(new[] { new HexFileInfo { path = hex, date = "01.01.2000" } },
					Path.Combine(dir, "fw.mlp"), "", "fw", "fw.xml", null);
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
			}

			Assert.Contains($"Name=\"BU\" Revision=\"7\" Date=\"{svnDate}\"", File.ReadAllText(Path.Combine(dir, "fw_info.xml")));
		}
	}
}
