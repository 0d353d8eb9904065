using System;
using System.Diagnostics;
using System.IO;

namespace MediaInfo.Tests
{
	/// <summary>
	/// Media that ffmpeg makes once for all tests.
	/// </summary>
	internal static class MediaFiles
	{
		internal static readonly string Folder = Path.Combine(Path.GetTempPath(), "mediainfo-tests-" + Process.GetCurrentProcess().Id);

		/// <summary>
		/// 3 s of 320x240 video at 25 fps with a 44.1 kHz mono tone, titled "Test Clip".
		/// </summary>
		internal static readonly string Video = Make("clip.mp4", "-f lavfi -i testsrc2=size=320x240:rate=25 -f lavfi -t 3 -i sine=frequency=440 -t 3 -c:v libx264 -c:a aac -metadata title=\"Test Clip\"");

		/// <summary>
		/// A 64x48 picture, stored in Song.
		/// </summary>
		internal static readonly string Cover = Make("cover.png", "-f lavfi -i testsrc=size=64x48 -frames:v 1");

		/// <summary>
		/// 3 s of sound with a stored picture and no video.
		/// </summary>
		internal static readonly string Song = Make("song.mp3", "-f lavfi -t 3 -i sine=frequency=440 -i \"" + Cover + "\" -map 0 -map 1 -c:v png -disposition:v attached_pic");

		internal static readonly string Text = Path.Combine(Folder, "notes.txt");

		static MediaFiles()
		{
			File.WriteAllText(Text, "No media in here.\n");
		}

		private static string Make(string name, string arguments)
		{
			Directory.CreateDirectory(Folder);
			string path = Path.Combine(Folder, name);
			using (Process ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", "-v error -y " + arguments + " \"" + path + "\"") { UseShellExecute = false }))
			{
				ffmpeg.WaitForExit();
				if (ffmpeg.ExitCode != 0)
				{
					throw new InvalidOperationException("ffmpeg could not make " + name);
				}
			}
			return path;
		}
	}
}
