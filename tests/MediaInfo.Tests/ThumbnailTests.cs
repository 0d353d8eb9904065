/*
 * Asks the remote media info object for thumbnails and checks their size and the frame time
 * reported back through startTime. It also checks the fallback to a stored picture for sound-only
 * media, and null when there is neither a frame nor a picture.
 */
using System;
using System.Drawing;

using MediaInfoClient;
using Syromex.Multimedia;
using Syromex.Multimedia.MediaInfo;
using Xunit;

namespace MediaInfo.Tests
{
	public class ThumbnailTests
	{
		[Fact]
		public void VideoGivesAFrameOfTheAskedSize()
		{
			// Frames fall every 0.04 s, so 1.3 s lands between frame 32 at 1.28 s and frame 33 at
			// 1.32 s; startTime is passed by ref and comes back as the time of frame 33.
			double startTime = 1.3;
			IMarshalBitmapData thumbnail = RemoteMediaInfoHelper.CreateInstance().GetThumbnail(MediaFiles.Video, 160, 100, default(DEC_MODEL), ref startTime);

			using (Bitmap bitmap = thumbnail.ToBitmap())
			{
				Assert.Equal(new Size(160, 100), bitmap.Size);
			}
			// The first frame at or after 1.3 s of 25 frames a second.
			Assert.Equal(1.32, startTime, 2);
		}

		[Fact]
		public void CallersStreamGivesAFrameAndItsTime()
		{
			double startTime = 1.3;
			IMarshalBitmapData thumbnail = RemoteMediaInfoHelper.CreateInstance().GetThumbnail("clip", new FileProvider(MediaFiles.Video), 80, 60, default(DEC_MODEL), ref startTime);

			Assert.Equal(80, thumbnail.Width);
			Assert.Equal(60, thumbnail.Height);
			// The first frame at or after 1.3 s of 25 frames a second.
			Assert.Equal(1.32, startTime, 2);
		}

		[Fact]
		public void AudioFallsBackToTheStoredPicture()
		{
			double startTime = 1.0;
			IMarshalBitmapData thumbnail = RemoteMediaInfoHelper.CreateInstance().GetThumbnail(MediaFiles.Song, 160, 120, default(DEC_MODEL), ref startTime);

			using (Bitmap bitmap = thumbnail.ToBitmap())
			using (Bitmap cover = new Bitmap(MediaFiles.Cover))
			{
				// The song has no video, so the result keeps the cover's own 64x48 size rather
				// than the asked 160x120.
				Assert.Equal(cover.Size, bitmap.Size);
				Assert.Equal(cover.GetPixel(10, 10), bitmap.GetPixel(10, 10));
			}
		}

		[Fact]
		public void NoFrameNorPictureGivesNull()
		{
			IRemoteMediaInfo mediaInfo = RemoteMediaInfoHelper.CreateInstance();
			double startTime = 0;

			Assert.Null(mediaInfo.GetThumbnail(MediaFiles.Text, 160, 120, default(DEC_MODEL), ref startTime));
			Assert.Null(mediaInfo.GetThumbnail(MediaFiles.Text, new FileProvider(MediaFiles.Text), 160, 120, default(DEC_MODEL), ref startTime));
			// Past the end of a video without a stored picture.
			startTime = 10;
			// The clip lasts 3 s and has no stored picture, so asking at 10 s finds nothing to
			// return.
			Assert.Null(mediaInfo.GetThumbnail(MediaFiles.Video, 160, 120, default(DEC_MODEL), ref startTime));
		}
	}
}
