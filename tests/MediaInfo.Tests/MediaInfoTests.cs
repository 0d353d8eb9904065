/*
 * Probes the test media through the remote media info object and checks what it reports. By file
 * name, it checks length, title, codec and stream details. Through a caller's FileProvider it
 * should give the same results, a stored picture is not counted as video, files with no media give
 * null, and a second factory gives a working object. Each test builds its own instance, and the
 * media come from MediaFiles, made once by ffmpeg.
 */
using System;

using MediaInfoClient;
using Syromex.Multimedia;
using Syromex.Multimedia.Interfaces;
using Syromex.Multimedia.MediaInfo;
using Xunit;

namespace MediaInfo.Tests
{
	public class MediaInfoTests
	{
		[Fact]
		public void ByFileNameGivesWhatTheProbeFinds()
		{
			IMediaFileInfo info = RemoteMediaInfoHelper.CreateInstance().GetMediaInfo(MediaFiles.Video, default(FILE_TYPE), default(DEC_MODEL));

			Assert.Equal(3.0, info.Length, 1);
			Assert.Equal("Test Clip", info.Title);
			Assert.Equal(0x31637661u, info.FourCC); // avc1
			Assert.Equal(1, info.Programs.Count);
			IMediaVideoInfo video = info.DefaultVideoStream;
			Assert.Equal(320, video.Width);
			Assert.Equal(240, video.Height);
			Assert.Equal(25.0, video.FrameRate);
			// 75 frames is 3 s at 25 fps.
			Assert.Equal(75, video.TotalFrames);
			IMediaAudioInfo audio = info.DefaultAudioStream;
			Assert.Equal(44100, audio.SampleRate);
			Assert.Equal(1, audio.Channels);
		}

		[Fact]
		public void FromCallersStreamGivesTheSameStreams()
		{
			IRemoteMediaInfo mediaInfo = RemoteMediaInfoHelper.CreateInstance();
			// Through a provider, the reported FileName is the name passed in, not the file's
			// path.
			IMediaFileInfo info = mediaInfo.GetMediaInfo("clip", new FileProvider(MediaFiles.Video), default(FILE_TYPE), default(DEC_MODEL));
			IMediaFileInfo byName = mediaInfo.GetMediaInfo(MediaFiles.Video, default(FILE_TYPE), default(DEC_MODEL));

			Assert.Equal("clip", info.FileName);
			Assert.Equal(byName.Length, info.Length);
			Assert.Equal(byName.Bitrate, info.Bitrate);
			Assert.Equal(320, info.DefaultVideoStream.Width);
			Assert.Equal(44100, info.DefaultAudioStream.SampleRate);
		}

		[Fact]
		public void StoredPictureIsNoVideoStream()
		{
			IMediaFileInfo info = RemoteMediaInfoHelper.CreateInstance().GetMediaInfo(MediaFiles.Song, default(FILE_TYPE), default(DEC_MODEL));

			Assert.Equal(0, info.Programs[0].VideoStreams.Count);
			// With no video stream, the file's FourCC is 0.
			Assert.Equal(0u, info.FourCC);
			Assert.Equal(1, info.Programs[0].AudioStreams.Count);
		}

		[Fact]
		public void NoMediaGivesNull()
		{
			IRemoteMediaInfo mediaInfo = RemoteMediaInfoHelper.CreateInstance();

			// A text file by name, the same file through a provider, and a path that does not
			// exist all give null rather than throwing.
			Assert.Null(mediaInfo.GetMediaInfo(MediaFiles.Text, default(FILE_TYPE), default(DEC_MODEL)));
			Assert.Null(mediaInfo.GetMediaInfo(MediaFiles.Text, new FileProvider(MediaFiles.Text), default(FILE_TYPE), default(DEC_MODEL)));
			Assert.Null(mediaInfo.GetMediaInfo(MediaFiles.Text + ".missing", default(FILE_TYPE), default(DEC_MODEL)));
		}

		[Fact]
		public void SecondFactoryGivesAWorkingObject()
		{
			IRemoteMediaInfo mediaInfo = MediaInfoRemote.RemoteMediaInfoFactory.Create();

			Assert.Equal(320, mediaInfo.GetMediaInfo(MediaFiles.Video, default(FILE_TYPE), default(DEC_MODEL)).DefaultVideoStream.Width);
		}
	}
}
