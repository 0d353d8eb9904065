// Stand-in for the maker's metadata library: Debian's ffmpeg gives the picture stored in a file,
// which it reads as an attached picture.
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace Syromex.Multimedia
{
	public class WMMetaDataReader : IDisposable
	{
		private readonly string fileName;
		private readonly IStream stream;

		public WMMetaDataReader(string fileName)
		{
			this.fileName = fileName;
		}

		/// <summary>
		/// Reads the caller's stream, which stays the caller's to release.
		/// </summary>
		public WMMetaDataReader(IStream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// The picture stored under fieldName ("WM/Picture") as a Bitmap, or null when there is none.
		/// </summary>
		public object GetImageBinaryFieldName(string fieldName)
		{
			string errors;
			// Every video stream less those that are no stored picture.
			byte[] picture = FFmpegTool.Run("ffmpeg", "-v error -i " + FFmpegTool.Input(this.fileName, this.stream) + " -map 0:v -map -0:V -frames:v 1 -c copy -f image2pipe pipe:1", this.stream, out errors);
			if (picture == null || picture.Length == 0)
			{
				return null;
			}
			return new Bitmap(new MemoryStream(picture));
		}

		public void Dispose()
		{
		}
	}
}
