// Stand-in for the maker's library: the media tools (ffmpeg, ffprobe) are looked up in PATH.
using System;
using System.IO;

namespace Syromex.Multimedia
{
	public static class MediaUtils
	{
		/// <summary>
		/// Prepares the media libraries found in folder.
		/// </summary>
		public static void Init(string folder)
		{
			AppendMultimediaLibsEnvPath(folder);
		}

		/// <summary>
		/// Adds folder, where one is given, to the end of PATH.
		/// </summary>
		public static void AppendMultimediaLibsEnvPath(string folder)
		{
			if (!string.IsNullOrEmpty(folder))
			{
				Environment.SetEnvironmentVariable("PATH", Environment.GetEnvironmentVariable("PATH") + Path.PathSeparator + folder);
			}
		}
	}
}
