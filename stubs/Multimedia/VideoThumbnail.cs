// Stand-in for the maker's thumbnail library: Debian's ffmpeg decodes the frame.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Text.RegularExpressions;

using Syromex.COM;

namespace Syromex.Multimedia
{
	/// <summary>
	/// Settings of a thumbnail server; the stand-in has none of its own.
	/// </summary>
	public class VideoThumbSrvSetting
	{
	}

	/// <summary>
	/// One frame of a file or of a caller's stream, scaled to a size.
	/// </summary>
	public class VideoThumbnail : IDisposable
	{
		private readonly string fileName;
		private readonly IStream stream;
		private readonly Size size;

		public VideoThumbnail(string fileName, Size size, DEC_MODEL decModel)
			: this(fileName, null, size, decModel, null, null)
		{
		}

		public VideoThumbnail(string fileName, IComFileProvider source, Size size, DEC_MODEL decModel, VideoThumbSrvSetting setting, VideoThumbSrvSetting serverSetting)
		{
			this.fileName = fileName;
			this.stream = source != null ? source.OpenRead(0) : null;
			this.size = size;
		}

		/// <summary>
		/// The frame at startTime seconds of the first video stream that is no stored picture, or
		/// null; startTime then holds the time of the frame given.
		/// </summary>
		public Bitmap FindThumbnail(ref double startTime)
		{
			string errors;
			byte[] picture = FFmpegTool.Run("ffmpeg", string.Format(CultureInfo.InvariantCulture,
				"-hide_banner -nostats -v info -ss {0} -copyts -i {1} -map 0:V:0 -frames:v 1 -vf showinfo,scale={2}:{3} -f image2pipe -c:v png pipe:1",
				startTime, FFmpegTool.Input(this.fileName, this.stream), this.size.Width, this.size.Height), this.stream, out errors);
			if (picture == null || picture.Length == 0)
			{
				return null;
			}
			Match frameTime = Regex.Match(errors, @"pts_time:(\S+)");
			if (frameTime.Success)
			{
				startTime = double.Parse(frameTime.Groups[1].Value, CultureInfo.InvariantCulture);
			}
			return new Bitmap(new MemoryStream(picture));
		}

		public void Dispose()
		{
			COMHelper.DisposeComObject(this.stream);
		}
	}
}
