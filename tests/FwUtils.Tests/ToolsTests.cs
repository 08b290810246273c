/*
 * Checks how GetNxePath maps transmitter codes to NXE file names and where StartOneString runs a
 * program.
 */
using System;
using System.IO;
using Xunit;

namespace FwUtils.Tests
{
	public class ToolsTests
	{
		[Fact]
		public void GetNxePathNamesTheNxeOfEachTransmitter()
		{
			Assert.Equal("RROP.NXE", FirmwareCreator.GetNxePath(0x05));
			Assert.Equal("RROP_SE.NXE", FirmwareCreator.GetNxePath(0x01));
			Assert.Equal("RROP5000.NXE", FirmwareCreator.GetNxePath(0x0A));
			// A code with no NXE file gives an empty string.
			Assert.Equal(string.Empty, FirmwareCreator.GetNxePath(0x02));
		}

		[Fact]
		public void StartOneStringRunsAProgramInTheBaseDirectory()
		{
			string currentDirectory = Environment.CurrentDirectory;
			// Moves the current directory to temp so that pwd printing the base directory shows
			// the program did not run in the current directory; finally restores it.
			Environment.CurrentDirectory = Path.GetTempPath();
			try
			{
				string output = ExternalProgramStart.StartOneString("pwd", "");

				Assert.Equal(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'), output.Trim());
			}
			finally
			{
				Environment.CurrentDirectory = currentDirectory;
			}
		}
	}
}
