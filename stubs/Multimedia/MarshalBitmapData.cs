// Stand-in for the maker's library: a picture that the server hands back to its client.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Syromex.Multimedia
{
	public class MarshalBitmapData : IMarshalBitmapData
	{
		private readonly int width;
		private readonly int height;
		private readonly byte[] picture;

		private MarshalBitmapData(Bitmap bitmap)
		{
			this.width = bitmap.Width;
			this.height = bitmap.Height;
			MemoryStream png = new MemoryStream();
			bitmap.Save(png, ImageFormat.Png);
			this.picture = png.ToArray();
		}

		/// <summary>
		/// A copy of bitmap, which the caller may then dispose.
		/// </summary>
		public static MarshalBitmapData FromBitmap(Bitmap bitmap)
		{
			return new MarshalBitmapData(bitmap);
		}

		public int Width
		{
			get { return this.width; }
		}

		public int Height
		{
			get { return this.height; }
		}

		public Bitmap ToBitmap()
		{
			return new Bitmap(new MemoryStream(this.picture));
		}
	}
}
