/*
 * Declares the COM-visible, read-only views a client receives for one media file. File info leads
 * to a list of programs. Each program leads to separate lists of video, audio and sub-picture
 * streams, and each stream to shared codec, bitrate and length fields plus its video or audio
 * details. Every member is a getter, and each typed list pairs Count with an indexer.
 */
using System.Runtime.InteropServices;

namespace Syromex.Multimedia.Interfaces
{
    /// <summary>
    /// Media information of one file, as the server hands it to its clients.
    /// </summary>
    [ComVisible(true)]
    public interface IMediaFileInfo
    {
        uint FourCC { get; }
        string FileName { get; }
        string Description { get; }
        int Bitrate { get; }
        double Length { get; }
        IMediaProgramInfos Programs { get; }
        IMediaVideoInfo DefaultVideoStream { get; }
        IMediaAudioInfo DefaultAudioStream { get; }
        int IsVideo { get; }

        string Title { get; }
        string Artist { get; }
        string Album { get; }
        string TrackNumber { get; }
        string Genre { get; }
        string Year { get; }
        string Publisher { get; }
    }

    /// <summary>
    /// The programs of one file. The client in Program reads indexes 0 through Count - 1.
    /// </summary>
    [ComVisible(true)]
    public interface IMediaProgramInfos
    {
        int Count { get; }
        IMediaProgramInfo this[int index] { get; }
    }

    /// <summary>
    /// One program of a file. Its streams come split by kind into three lists, each with its own
    /// count.
    /// </summary>
    [ComVisible(true)]
    public interface IMediaProgramInfo
    {
        int ID { get; }
        double Length { get; }
        int Bitrate { get; }
        IMediaVideoInfos VideoStreams { get; }
        IMediaAudioInfos AudioStreams { get; }
        IMediaSubPicInfos SubPicStreams { get; }
    }

    /// <summary>
    /// Any list of streams, by index.
    /// </summary>
    [ComVisible(true)]
    public interface IMediaStreamInfos
    {
        /// <summary>
        /// Unlike the typed lists, this one has only an indexer and no Count, so nothing here gives
        /// its length.
        /// </summary>
        IMediaStreamInfo this[int index] { get; }
    }

    [ComVisible(true)]
    public interface IMediaVideoInfos
    {
        int Count { get; }
        IMediaVideoInfo this[int index] { get; }
    }

    [ComVisible(true)]
    public interface IMediaAudioInfos
    {
        int Count { get; }
        IMediaAudioInfo this[int index] { get; }
    }

    [ComVisible(true)]
    public interface IMediaSubPicInfos
    {
        int Count { get; }
        IMediaSubPicInfo this[int index] { get; }
    }

    [ComVisible(true)]
    public interface IMediaStreamInfo
    {
        int Id { get; }
        uint FourCC { get; }
        string CodecName { get; }
        string CodecDescription { get; }
        int Bitrate { get; }
        double Length { get; }
    }

    /// <summary>
    /// Besides the shared stream fields, the members carry the same names and types as the
    /// decoder's CWSVideoInfo record.
    /// </summary>
    [ComVisible(true)]
    public interface IMediaVideoInfo : IMediaStreamInfo
    {
        int Width { get; }
        int Height { get; }
        double FrameRate { get; }
        int TotalFrames { get; }
        /// <summary>
        /// These two hold the aspect ratio's parts, which the client prints as x:y.
        /// </summary>
        int xratio { get; }
        int yratio { get; }
        uint Compression { get; }
        int BitsDepth { get; }
        MEDIA_CAPABILITIES CapsFlag { get; }
    }

    /// <summary>
    /// Besides the shared stream fields, the members carry the same names and types as the
    /// decoder's CWSAudioInfo record.
    /// </summary>
    [ComVisible(true)]
    public interface IMediaAudioInfo : IMediaStreamInfo
    {
        int SampleRate { get; }
        int Channels { get; }
        int BitSperSample { get; }
        int ByteSperSecond { get; }
        MEDIA_CAPABILITIES CapsFlag { get; }
    }

    /// <summary>
    /// Adds nothing, so a sub-picture stream exposes only the shared stream fields.
    /// </summary>
    [ComVisible(true)]
    public interface IMediaSubPicInfo : IMediaStreamInfo
    {
    }
}
