/*
 * Checks that MediaFileInfo's copy constructor keeps the values it is given, both from a flat
 * record and from a full probe of the test clip. A record carries no programs or streams, so those
 * come out null, while a probe's programs and default streams carry over to the copy.
 */
using System;

using Syromex.Multimedia;
using Syromex.Multimedia.Interfaces;
using Syromex.Multimedia.MediaInfo;
using Xunit;

namespace MediaInfo.Tests
{
	public class MediaFileInfoCopyTests
	{
		[Fact]
		public void CopyOfARecordKeepsItsValues()
		{
			StructMediaItem item = new StructMediaItem();
			item.FourCC = -1;
			item.FileName = "a.wmv";
			item.Length = 12.5;
			item.Title = "Title";
			item.isVideo = 1;

			// Copies twice, from the record to a MediaFileInfo and then from that MediaFileInfo to
			// another, so both constructor paths run.
			MediaFileInfo copy = new MediaFileInfo(new MediaFileInfo(item));

			// The record's FourCC of -1 comes back as uint.MaxValue, the same bits read as
			// unsigned.
			Assert.Equal(uint.MaxValue, copy.FourCC);
			Assert.Equal("a.wmv", copy.FileName);
			Assert.Equal(12.5, copy.Length);
			Assert.Equal("Title", copy.Title);
			Assert.Equal(1, copy.IsVideo);
			Assert.Null(copy.Programs);
			Assert.Null(copy.DefaultVideoStream);
			Assert.Null(copy.DefaultAudioStream);
		}

		[Fact]
		public void CopyOfAProbeKeepsProgramsAndStreams()
		{
			IMediaFileInfo info = RemoteMediaInfoHelper.CreateInstance().GetMediaInfo(MediaFiles.Video, default(FILE_TYPE), default(DEC_MODEL));

			MediaFileInfo copy = new MediaFileInfo(info);

			Assert.Equal(info.Programs.Count, copy.Programs.Count);
			Assert.Equal(info.Programs[0].Length, copy.Programs[0].Length);
			Assert.Equal(info.DefaultVideoStream.Width, copy.DefaultVideoStream.Width);
			Assert.Equal(info.DefaultVideoStream.CodecName, copy.DefaultVideoStream.CodecName);
			Assert.Equal(info.DefaultAudioStream.Channels, copy.DefaultAudioStream.Channels);
			Assert.Equal(info.Title, copy.Title);
		}
	}
}
