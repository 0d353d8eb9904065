/*
 * A command-line client that parses an optional --stream flag and two paths, then creates a remote
 * media info object through RemoteMediaInfoHelper. It prints the media information that object
 * returns for the file, asks for a 160x120 thumbnail starting at second 1, and saves the thumbnail
 * as PNG. With --stream, both calls also receive a FileProvider over the same file; without it,
 * only the name is passed. The exit code is 2 for bad arguments, 1 when either the information or
 * the thumbnail is missing, and 0 when both arrive.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using Syromex.Multimedia;
using Syromex.Multimedia.Interfaces;
using Syromex.Multimedia.MediaInfo;

namespace MediaInfoClient
{
	/// <summary>
	/// Usage: MediaInfoClient.exe [--stream] MEDIA_FILE THUMBNAIL.png
	/// With --stream the server reads the file through a provider that this client hands in.
	/// </summary>
	static class Program
	{
		private static int Main(string[] args)
		{
			// The flag counts only as the first of exactly three arguments. "--stream a.mp4 t.png"
			// passes the check below. "a.mp4 t.png --stream" sets useStream to false, then fails
			// because 3 is not 2.
			bool useStream = args.Length == 3 && args[0] == "--stream";
			if (args.Length != (useStream ? 3 : 2))
			{
				Console.Error.WriteLine("usage: MediaInfoClient.exe [--stream] MEDIA_FILE THUMBNAIL.png");
				return 2;
			}
			// In both forms the last two arguments are the media file and the PNG path, so
			// indexing from the end serves both.
			string fileName = args[args.Length - 2];
			string thumbnailFile = args[args.Length - 1];
			// Each OpenRead opens the file anew, so a single provider can be handed to both calls
			// below.
			FileProvider provider = useStream ? new FileProvider(fileName) : null;

			IRemoteMediaInfo mediaInfo = RemoteMediaInfoHelper.CreateInstance();

			IMediaFileInfo info = useStream
				? mediaInfo.GetMediaInfo(fileName, provider, default(FILE_TYPE), default(DEC_MODEL))
				: mediaInfo.GetMediaInfo(fileName, default(FILE_TYPE), default(DEC_MODEL));
			// A null result is reported but does not stop the run. The thumbnail is still tried,
			// and the exit code becomes 1 at the end.
			if (info == null)
			{
				Console.WriteLine("No media information came back.");
			}
			else
			{
				Print(info);
			}

			// This is the requested start in seconds. Because it is passed by ref, the time
			// printed below is whatever value the call leaves in it.
			double startTime = 1.0;
			IMarshalBitmapData thumbnail = useStream
				? mediaInfo.GetThumbnail(fileName, provider, 160, 120, default(DEC_MODEL), ref startTime)
				: mediaInfo.GetThumbnail(fileName, 160, 120, default(DEC_MODEL), ref startTime);
			if (thumbnail == null)
			{
				Console.WriteLine("No thumbnail came back.");
				return 1;
			}
			// The Bitmap from ToBitmap is disposed as soon as it has been saved.
			using (Bitmap bitmap = thumbnail.ToBitmap())
			{
				bitmap.Save(thumbnailFile, ImageFormat.Png);
			}
			Console.WriteLine("Thumbnail: {0}x{1} at {2} s, written to {3}", thumbnail.Width, thumbnail.Height, startTime, thumbnailFile);
			// Reaching this line means the thumbnail arrived, so only a missing info result can
			// still make the exit code 1.
			return info == null ? 1 : 0;
		}

		/// <summary>
		/// Prints the file fields and tags, then every program with its video and audio streams,
		/// walking each list from 0 to Count - 1. Sub-picture streams are not printed, and null
		/// strings print as empty.
		/// </summary>
		private static void Print(IMediaFileInfo info)
		{
			Console.WriteLine("File:        {0}", info.FileName);
			Console.WriteLine("Description: {0}", info.Description);
			Console.WriteLine("Length:      {0} s", info.Length);
			Console.WriteLine("Bitrate:     {0} bit/s", info.Bitrate);
			// The format prints eight lowercase hex digits, so 255 becomes 0x000000ff.
			Console.WriteLine("FourCC:      0x{0:x8}", info.FourCC);
			Console.WriteLine("Tags:        title={0}, artist={1}, album={2}, track={3}, year={4}, genre={5}, publisher={6}",
				info.Title, info.Artist, info.Album, info.TrackNumber, info.Year, info.Genre, info.Publisher);
			for (int program = 0; program < info.Programs.Count; program++)
			{
				IMediaProgramInfo programInfo = info.Programs[program];
				Console.WriteLine("Program {0}: {1} s, {2} bit/s", programInfo.ID, programInfo.Length, programInfo.Bitrate);
				for (int i = 0; i < programInfo.VideoStreams.Count; i++)
				{
					IMediaVideoInfo video = programInfo.VideoStreams[i];
					Console.WriteLine("  Video {0}: {1} ({2}), {3}x{4}, {5} fps, {6} frames, aspect {7}:{8}, {9} bit/s, {10} s",
						video.Id, video.CodecName, video.CodecDescription, video.Width, video.Height, video.FrameRate,
						video.TotalFrames, video.xratio, video.yratio, video.Bitrate, video.Length);
				}
				for (int i = 0; i < programInfo.AudioStreams.Count; i++)
				{
					IMediaAudioInfo audio = programInfo.AudioStreams[i];
					Console.WriteLine("  Audio {0}: {1} ({2}), {3} Hz, {4} channels, {5} bits, {6} bytes/s, {7} s",
						audio.Id, audio.CodecName, audio.CodecDescription, audio.SampleRate, audio.Channels,
						audio.BitSperSample, audio.ByteSperSecond, audio.Length);
				}
			}
		}
	}
}
