// Stand-in for the maker's decoder library: the types that its probe hands out and that callers
// hand in. Decoding itself goes to Debian's ffmpeg/ffprobe.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Syromex.Multimedia
{
	public enum DEC_MODEL
	{
	}

	public enum FILE_TYPE
	{
	}

	[Flags]
	public enum MEDIA_CAPABILITIES
	{
	}

	public enum AV_STREAM_TYPE
	{
		VIDEO,
		AUDIO,
		SUBPICTURE
	}

	/// <summary>
	/// A caller's source of the media bytes.
	/// </summary>
	[ComVisible(true)]
	public interface IComFileProvider
	{
		IStream OpenRead(int flags);
	}

	/// <summary>
	/// A picture handed back to the client.
	/// </summary>
	[ComVisible(true)]
	public interface IMarshalBitmapData
	{
		int Width { get; }
		int Height { get; }
		Bitmap ToBitmap();
	}

	public interface IMediaInfo
	{
		uint GetFourCC();
		string GetFileName();
		string GetDescription();
		int GetBitrate();
		double GetMediaLength();
		IProgramInfos GetPrograms();
	}

	public interface IMetaDataInfo
	{
		string GetTitle();
		string GetArtist();
		string GetTrackNumber();
		string GetAlbum();
		string GetYear();
		string GetGenre();
		string GetPublisher();
	}

	public interface IProgramInfos
	{
		int GetCount();
		IProgramInfo GetItem(int index);
	}

	public interface IProgramInfo
	{
		int GetID();
		double GetMediaLength();
		int GetBitrate();
		int GetVideoStreamInfos(out IStreamInfos streams);
		int GetAudioStreamInfos(out IStreamInfos streams);
		int GetSubPicStreamInfos(out ISubPicStreamInfos streams);
	}

	public interface IStreamInfos
	{
		int GetCount();
		IStreamInfo GetItem(int index);
	}

	public interface IStreamInfo
	{
		new AV_STREAM_TYPE GetType();
		int GetID();
		uint GetFourCC();
		string GetName();
		string GetDescription();
		int GetBitRate();
		double GetLength();
		/// <summary>
		/// A CWSVideoInfo in unmanaged memory that lives as long as this object.
		/// </summary>
		IntPtr GetVideoInfo();
		/// <summary>
		/// A CWSAudioInfo in unmanaged memory that lives as long as this object.
		/// </summary>
		IntPtr GetAudioInfo();
	}

	public interface ISubPicStreamInfos
	{
		int GetCount();
		ISubPicStreamInfo GetItem(int index);
	}

	public interface ISubPicStreamInfo : IStreamInfo
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CWSVideoInfo
	{
		public int Width;
		public int Height;
		public double FrameRate;
		public int TotalFrames;
		public int xratio;
		public int yratio;
		public uint Compression;
		public int BitsDepth;
		public MEDIA_CAPABILITIES CapsFlag;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CWSAudioInfo
	{
		public int SampleRate;
		public int Channels;
		public int BitSperSample;
		public int ByteSperSecond;
		public MEDIA_CAPABILITIES CapsFlag;
	}

	/// <summary>
	/// A plain record of one media item.
	/// </summary>
	public struct StructMediaItem
	{
		public int FourCC;
		public string FileName;
		public string Description;
		public int Bitrate;
		public double Length;
		public string Title;
		public string Artist;
		public string TrackNumber;
		public string Album;
		public string Year;
		public string Genre;
		public string Publisher;
		public int isVideo;
	}
}
