/*
 * Runs the built server under mono and checks how long it lives. Without a switch it ends at once
 * with code 0. With -Embedding it is still up after 5 s and then ends by itself between 59 and 120
 * s after start, also with code 0.
 */
using System;
using System.Diagnostics;
using System.IO;

using Xunit;

namespace MediaInfo.Tests
{
	/// <summary>
	/// Starts the built server as its user does.
	/// </summary>
	public class ServerStartTests
	{
		private static Process Start(string arguments)
		{
			string server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Syromex.Multimedia.MediaInfo.exe");
			return Process.Start(new ProcessStartInfo("mono", "\"" + server + "\" " + arguments) { UseShellExecute = false });
		}

		[Fact]
		public void WithoutSwitchItExitsAtOnce()
		{
			using (Process server = Start(""))
			{
				Assert.True(server.WaitForExit(10000));
				Assert.Equal(0, server.ExitCode);
			}
		}

		[Fact]
		public void WithEmbeddingItRunsUntilTheCheckFindsNoObject()
		{
			using (Process server = Start("-Embedding"))
			{
				Stopwatch clock = Stopwatch.StartNew();
				Assert.False(server.WaitForExit(5000));
				Assert.True(server.WaitForExit(120000));
				Assert.InRange(clock.Elapsed.TotalSeconds, 59, 120);
				Assert.Equal(0, server.ExitCode);
			}
		}
	}
}
