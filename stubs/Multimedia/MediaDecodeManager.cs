// Stand-in for the maker's decoder library: the probe is Debian's ffprobe, and its objects are
// built from what ffprobe reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Xml;

using Syromex.COM;

namespace Syromex.Multimedia
{
	public static class MediaDecodeManager
	{
		public static IMediaInfo GetMediaInfo(string fileName, FILE_TYPE fileType, DEC_MODEL decModel)
		{
			return GetMediaInfo(fileName, null, fileType, decModel);
		}

		/// <summary>
		/// Probes the caller's stream when source is given, else the file; null when no media is
		/// found in it.
		/// </summary>
		public static IMediaInfo GetMediaInfo(string fileName, IComFileProvider source, FILE_TYPE fileType, DEC_MODEL decModel)
		{
			IStream stream = source != null ? source.OpenRead(0) : null;
			try
			{
				string errors;
				byte[] report = FFmpegTool.Run("ffprobe", "-v error -of xml -show_format -show_streams -show_programs -i " + FFmpegTool.Input(fileName, stream), stream, out errors);
				if (report == null)
				{
					return null;
				}
				XmlDocument document = new XmlDocument();
				document.Load(new MemoryStream(report));
				return new ProbeMediaInfo(fileName, document.DocumentElement);
			}
			finally
			{
				COMHelper.DisposeComObject(stream);
			}
		}
	}

	/// <summary>
	/// What ffprobe reports, read by name from its XML elements.
	/// </summary>
	internal static class ProbeReport
	{
		internal static string Text(XmlElement element, string name)
		{
			return element.HasAttribute(name) ? element.GetAttribute(name) : null;
		}

		/// <summary>
		/// A number, a ratio such as "25/1", or a hexadecimal "0x..." value; 0 when absent.
		/// </summary>
		internal static double Number(XmlElement element, string name)
		{
			string text = Text(element, name);
			double value, divisor;
			if (text == null)
			{
				return 0;
			}
			if (text.StartsWith("0x"))
			{
				return Convert.ToUInt32(text, 16);
			}
			string[] parts = text.Split('/');
			if (!double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				return 0;
			}
			if (parts.Length == 2)
			{
				return double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out divisor) && divisor != 0 ? value / divisor : 0;
			}
			return value;
		}

		/// <summary>
		/// The first of the tags named, whatever their case.
		/// </summary>
		internal static string Tag(XmlElement element, params string[] keys)
		{
			foreach (string key in keys)
			{
				foreach (XmlElement tag in element.SelectNodes("tag"))
				{
					if (string.Equals(tag.GetAttribute("key"), key, StringComparison.OrdinalIgnoreCase))
					{
						return tag.GetAttribute("value");
					}
				}
			}
			return null;
		}
	}

	internal sealed class ProbeMediaInfo : IMediaInfo, IMetaDataInfo
	{
		private readonly string fileName;
		private readonly XmlElement format;
		private readonly List<object> programs = new List<object>();
		private readonly uint fourCC;

		internal ProbeMediaInfo(string fileName, XmlElement report)
		{
			this.fileName = fileName;
			this.format = (XmlElement)report.SelectSingleNode("format");
			double length = ProbeReport.Number(this.format, "duration");
			// A stored picture (cover art) is no stream of the media.
			List<object> allStreams = new List<object>();
			Dictionary<string, ProbeStream> streams = new Dictionary<string, ProbeStream>();
			foreach (XmlElement stream in report.SelectNodes("streams/stream[(@codec_type='video' or @codec_type='audio' or @codec_type='subtitle') and not(disposition/@attached_pic='1')]"))
			{
				ProbeStream probeStream = new ProbeStream(stream, length);
				allStreams.Add(probeStream);
				streams.Add(stream.GetAttribute("index"), probeStream);
			}
			ProbeStream firstVideo = (ProbeStream)allStreams.Find(stream => ((ProbeStream)stream).GetType() == AV_STREAM_TYPE.VIDEO);
			this.fourCC = firstVideo != null ? firstVideo.GetFourCC() : 0;
			foreach (XmlElement program in report.SelectNodes("programs/program"))
			{
				List<object> programStreams = new List<object>();
				foreach (XmlElement stream in program.SelectNodes("streams/stream"))
				{
					ProbeStream probeStream;
					if (streams.TryGetValue(stream.GetAttribute("index"), out probeStream))
					{
						programStreams.Add(probeStream);
					}
				}
				double end = ProbeReport.Number(program, "end_time");
				this.programs.Add(new ProbeProgram((int)ProbeReport.Number(program, "program_id"), end > 0 ? end - ProbeReport.Number(program, "start_time") : length, this.GetBitrate(), programStreams));
			}
			// A file without programs is one program of all its streams.
			if (this.programs.Count == 0)
			{
				this.programs.Add(new ProbeProgram(0, length, this.GetBitrate(), allStreams));
			}
		}

		public uint GetFourCC() { return this.fourCC; }
		public string GetFileName() { return this.fileName; }
		public string GetDescription() { return ProbeReport.Text(this.format, "format_long_name"); }
		public int GetBitrate() { return (int)ProbeReport.Number(this.format, "bit_rate"); }
		public double GetMediaLength() { return ProbeReport.Number(this.format, "duration"); }
		public IProgramInfos GetPrograms() { return new ProbeList(this.programs); }

		public string GetTitle() { return ProbeReport.Tag(this.format, "title"); }
		public string GetArtist() { return ProbeReport.Tag(this.format, "artist"); }
		public string GetTrackNumber() { return ProbeReport.Tag(this.format, "track"); }
		public string GetAlbum() { return ProbeReport.Tag(this.format, "album"); }
		public string GetYear() { return ProbeReport.Tag(this.format, "date", "year"); }
		public string GetGenre() { return ProbeReport.Tag(this.format, "genre"); }
		public string GetPublisher() { return ProbeReport.Tag(this.format, "publisher"); }
	}

	internal sealed class ProbeList : IProgramInfos, IStreamInfos, ISubPicStreamInfos
	{
		private readonly List<object> items;

		internal ProbeList(List<object> items)
		{
			this.items = items;
		}

		public int GetCount() { return this.items.Count; }
		IProgramInfo IProgramInfos.GetItem(int index) { return (IProgramInfo)this.items[index]; }
		IStreamInfo IStreamInfos.GetItem(int index) { return (IStreamInfo)this.items[index]; }
		ISubPicStreamInfo ISubPicStreamInfos.GetItem(int index) { return (ISubPicStreamInfo)this.items[index]; }
	}

	internal sealed class ProbeProgram : IProgramInfo
	{
		private readonly int id;
		private readonly double length;
		private readonly int bitrate;
		private readonly List<object> streams;

		internal ProbeProgram(int id, double length, int bitrate, List<object> streams)
		{
			this.id = id;
			this.length = length;
			this.bitrate = bitrate;
			this.streams = streams;
		}

		public int GetID() { return this.id; }
		public double GetMediaLength() { return this.length; }
		public int GetBitrate() { return this.bitrate; }
		public int GetVideoStreamInfos(out IStreamInfos streams) { return this.Select(AV_STREAM_TYPE.VIDEO, out streams); }
		public int GetAudioStreamInfos(out IStreamInfos streams) { return this.Select(AV_STREAM_TYPE.AUDIO, out streams); }

		public int GetSubPicStreamInfos(out ISubPicStreamInfos streams)
		{
			IStreamInfos subPictures;
			int count = this.Select(AV_STREAM_TYPE.SUBPICTURE, out subPictures);
			streams = (ProbeList)subPictures;
			return count;
		}

		private int Select(AV_STREAM_TYPE type, out IStreamInfos streams)
		{
			List<object> selected = this.streams.FindAll(stream => ((ProbeStream)stream).GetType() == type);
			streams = new ProbeList(selected);
			return selected.Count;
		}
	}

	/// <summary>
	/// One stream; its video or audio record lives in unmanaged memory until it is finalized.
	/// </summary>
	internal sealed class ProbeStream : ISubPicStreamInfo
	{
		private readonly XmlElement stream;
		private readonly AV_STREAM_TYPE type;
		private readonly double length;
		private readonly IntPtr record;

		internal ProbeStream(XmlElement stream, double formatLength)
		{
			this.stream = stream;
			this.length = stream.HasAttribute("duration") ? ProbeReport.Number(stream, "duration") : formatLength;
			switch (stream.GetAttribute("codec_type"))
			{
				case "video":
					this.type = AV_STREAM_TYPE.VIDEO;
					CWSVideoInfo video = new CWSVideoInfo();
					video.Width = (int)ProbeReport.Number(stream, "width");
					video.Height = (int)ProbeReport.Number(stream, "height");
					video.FrameRate = ProbeReport.Number(stream, "avg_frame_rate");
					video.TotalFrames = stream.HasAttribute("nb_frames") ? (int)ProbeReport.Number(stream, "nb_frames") : (int)Math.Round(this.length * video.FrameRate);
					string[] ratio = (ProbeReport.Text(stream, "display_aspect_ratio") ?? video.Width + ":" + video.Height).Split(':');
					video.xratio = int.Parse(ratio[0], CultureInfo.InvariantCulture);
					video.yratio = int.Parse(ratio[1], CultureInfo.InvariantCulture);
					video.Compression = this.GetFourCC();
					video.BitsDepth = (int)ProbeReport.Number(stream, "bits_per_raw_sample");
					this.record = Marshal.AllocHGlobal(Marshal.SizeOf(video));
					Marshal.StructureToPtr(video, this.record, false);
					break;
				case "audio":
					this.type = AV_STREAM_TYPE.AUDIO;
					CWSAudioInfo audio = new CWSAudioInfo();
					audio.SampleRate = (int)ProbeReport.Number(stream, "sample_rate");
					audio.Channels = (int)ProbeReport.Number(stream, "channels");
					audio.BitSperSample = (int)ProbeReport.Number(stream, stream.GetAttribute("bits_per_sample") != "0" ? "bits_per_sample" : "bits_per_raw_sample");
					audio.ByteSperSecond = stream.HasAttribute("bit_rate") ? this.GetBitRate() / 8 : audio.SampleRate * audio.Channels * audio.BitSperSample / 8;
					this.record = Marshal.AllocHGlobal(Marshal.SizeOf(audio));
					Marshal.StructureToPtr(audio, this.record, false);
					break;
				default:
					// A subtitle stream.
					this.type = AV_STREAM_TYPE.SUBPICTURE;
					break;
			}
		}

		~ProbeStream()
		{
			Marshal.FreeHGlobal(this.record);
		}

		public new AV_STREAM_TYPE GetType() { return this.type; }

		/// <summary>
		/// The container's stream id where it has one, else the stream's index.
		/// </summary>
		public int GetID() { return (int)ProbeReport.Number(this.stream, this.stream.HasAttribute("id") ? "id" : "index"); }
		public uint GetFourCC() { return (uint)ProbeReport.Number(this.stream, "codec_tag"); }
		public string GetName() { return ProbeReport.Text(this.stream, "codec_name"); }
		public string GetDescription() { return ProbeReport.Text(this.stream, "codec_long_name"); }
		public int GetBitRate() { return (int)ProbeReport.Number(this.stream, "bit_rate"); }
		public double GetLength() { return this.length; }
		public IntPtr GetVideoInfo() { return this.type == AV_STREAM_TYPE.VIDEO ? this.record : IntPtr.Zero; }
		public IntPtr GetAudioInfo() { return this.type == AV_STREAM_TYPE.AUDIO ? this.record : IntPtr.Zero; }
	}
}
