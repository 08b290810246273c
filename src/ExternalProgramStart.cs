using System;
using System.Diagnostics;
using System.Reflection;
using log4net;
using Core.Common;

namespace FwUtils
{
	public static class ExternalProgramStart
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// starts a program with the current PATH and returns its standard output
		/// </summary>
		/// <param name="filename">executed file</param>
		/// <param name="argument">args of executed file</param>
		/// <returns>the output of the script</returns>
		public static string StartOneString(string filename, string argument)
		{
			var environmentPath = Environment.GetEnvironmentVariable("PATH");
			log.Debug($@"environmentPath PATH: {environmentPath}");

			// UseShellExecute must be false for output redirection and for EnvironmentVariables to
			// apply.
			ProcessStartInfo startInfo = new ProcessStartInfo
			{
				FileName = filename,
				Arguments = argument,
				CreateNoWindow = true,
				UseShellExecute = false,
				WindowStyle = ProcessWindowStyle.Hidden,
				WorkingDirectory = BaseDirectory.GetPath(),
				RedirectStandardOutput = true,
			};
			startInfo.EnvironmentVariables["PATH"] = environmentPath;
			log.Debug($@"Start process ""{startInfo.FileName} {startInfo.Arguments}"" in WorkingDirectory {startInfo.WorkingDirectory}");
			log.Debug($@"Start process PATH: {startInfo.EnvironmentVariables["PATH"]}");
			// When no process is started, output stays null and null is returned.
			using var process = Process.Start(startInfo);
			// Reading all output before waiting keeps the child from blocking on a full pipe
			// buffer. ReadToEnd returns only once the program closes its output, so the 30 second
			// limit counts from then.
			string output = process?.StandardOutput.ReadToEnd();
			process?.WaitForExit(30000); // won't be called if process is null
			return output;
		}
	}
}
