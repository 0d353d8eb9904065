/*
 * Turns the results of a media probe into managed, read-only objects, and deep-copies trees
 * already built. MediaFileInfo reads file-level values and, when the source also implements
 * IMetaDataInfo, its tags. It then hands the program list to MediaProgramInfos, which builds one
 * MediaProgramInfo per program. Each program fills video, audio and sub-picture collections, and
 * video and audio entries are read from native structures behind pointers the stream returns.
 * Every class also has a constructor that takes its own interface and rebuilds the whole subtree
 * from it, and MediaFileInfo can also be made from a StructMediaItem record, which carries no
 * programs. DisposableObject stands apart as a base class for the usual dispose pattern.
 */
using System;
using System.Runtime.InteropServices;
using Syromex.Multimedia.MediaInfo;

namespace Syromex.Multimedia.Interfaces
{
    /// <summary>
    /// Base for the standard dispose pattern: subclasses override Dispose(bool), which receives
    /// true from an explicit Dispose call and false from the finalizer. With false, other managed
    /// objects may already have been finalized and should not be touched. The base override does
    /// nothing.
    /// </summary>
    public class DisposableObject : IDisposable
    {
        public DisposableObject()
        {
        }

        ~DisposableObject()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Done after Dispose(true) so the finalizer does not run later and call Dispose(false)
            // on an object already cleaned up.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// Holds a snapshot of one media file. It is filled only by its constructors, because every
    /// setter is private or missing, so later changes to the source are not seen.
    /// </summary>
    public class MediaFileInfo : IMediaFileInfo, IMetaDataInfo
    {
        private MediaProgramInfos m_programs;

        private string m_strMediaArtis;

        private string m_strMediaTitle;

        private string m_strMediaTrack;

        private string m_strMediaAlbum;

        private string m_strMediaYear;

        private string m_strMediaGenre;

        private string m_strPublisher;


        /// <summary>
        /// An int rather than a bool, copied as-is from its sources; this class never reads or
        /// checks its value.
        /// </summary>
        private int m_isVideo;

        private uint m_fourCC;
        private string m_strFileName;
        private string m_strDescription;
        private int m_nBitrate;
        private double m_length;



        /// <summary>
        /// Delegates to the two-argument constructor with string.Empty as the path. The path does
        /// not reach any field.
        /// </summary>
        public MediaFileInfo(IMediaInfo mediaInfo)
            : this(mediaInfo, string.Empty)
        {

        }

        /// <summary>
        /// Reads the file-level values first and then walks the whole program tree through
        /// MediaProgramInfos. When the source does not implement IMetaDataInfo, the seven tag
        /// fields stay null.
        /// </summary>
        public MediaFileInfo(IMediaInfo mediaInfo, string path)
        {
            this.m_fourCC = mediaInfo.GetFourCC();
            this.m_strFileName = mediaInfo.GetFileName();
            this.m_strDescription = mediaInfo.GetDescription();
            this.m_nBitrate = mediaInfo.GetBitrate();
            this.m_length = mediaInfo.GetMediaLength();

            // MediaProgramInfos calls GetCount on this result without a null check, so the source
            // must return a program collection; an empty one gives Count 0.
            this.m_programs = new MediaProgramInfos(mediaInfo.GetPrograms());

            // The "as" cast yields null instead of throwing when the probe object has no metadata
            // interface, which is what selects the skip branch.
            IMetaDataInfo mdInfo = mediaInfo as IMetaDataInfo;
            if (mdInfo != null)
            {
                this.m_strMediaTitle = mdInfo.GetTitle();
                this.m_strMediaArtis = mdInfo.GetArtist();
                this.m_strMediaTrack = mdInfo.GetTrackNumber();
                this.m_strMediaAlbum = mdInfo.GetAlbum();
                this.m_strMediaYear = mdInfo.GetYear();
                this.m_strMediaGenre = mdInfo.GetGenre();
                this.m_strPublisher = mdInfo.GetPublisher();
            }
        }

        /// <summary>
        /// Deep copy of another IMediaFileInfo: programs and their streams are rebuilt as new
        /// objects, and the strings keep the same references.
        /// </summary>
        public MediaFileInfo(IMediaFileInfo mediaInfo)
        {
            this.m_fourCC = mediaInfo.FourCC;
            this.m_strFileName = mediaInfo.FileName;
            this.m_strDescription = mediaInfo.Description;
            this.m_nBitrate = mediaInfo.Bitrate;
            this.m_length = mediaInfo.Length;

            // A source without programs, such as one built from a StructMediaItem, gives a copy
            // without programs.
            this.m_programs = mediaInfo.Programs == null ? null : new MediaProgramInfos(mediaInfo.Programs);

            this.m_strMediaTitle = mediaInfo.Title;
            this.m_strMediaArtis = mediaInfo.Artist;
            this.m_strMediaTrack = mediaInfo.TrackNumber;
            this.m_strMediaAlbum = mediaInfo.Album;
            this.m_strMediaYear = mediaInfo.Year;
            this.m_strMediaGenre = mediaInfo.Genre;
            this.m_strPublisher = mediaInfo.Publisher;

            this.m_isVideo = mediaInfo.IsVideo;
        }



        /// <summary>
        /// Builds from a flat record that holds file-level values and tags but no stream tree.
        /// </summary>
        public MediaFileInfo(StructMediaItem mediaInfo)
        {
            this.m_fourCC = (uint)mediaInfo.FourCC;
            this.m_strFileName = mediaInfo.FileName;
            this.m_strDescription = mediaInfo.Description;
            this.m_nBitrate = mediaInfo.Bitrate;
            this.m_length = mediaInfo.Length;

            // With no programs, Programs returns null, and DefaultVideoStream and
            // DefaultAudioStream return null without touching any stream list.
            this.m_programs = null;

            this.m_strMediaTitle = mediaInfo.Title;
            this.m_strMediaArtis = mediaInfo.Artist;
            this.m_strMediaTrack = mediaInfo.TrackNumber;
            this.m_strMediaAlbum = mediaInfo.Album;
            this.m_strMediaYear = mediaInfo.Year;
            this.m_strMediaGenre = mediaInfo.Genre;
            this.m_strPublisher = mediaInfo.Publisher;

            // IsVideo comes from the record here and from the source in the copy constructor; a
            // probe leaves it at 0.
            this.m_isVideo = mediaInfo.isVideo;

        }
        #region IMediaInfo members

        public uint FourCC
        {
            get { return this.m_fourCC; }
            private set { this.m_fourCC = value; }
        }

        public string FileName
        {
            get { return this.m_strFileName; }
            private set { this.m_strFileName = value; }
        }

        public string Description
        {
            get { return this.m_strDescription; }
            private set { this.m_strDescription = value; }
        }

        public int Bitrate
        {
            get { return this.m_nBitrate; }
            private set { this.m_nBitrate = value; }
        }

        public double Length
        {
            get { return this.m_length; }
            private set { this.m_length = value; }
        }

        public IMediaProgramInfos Programs
        {
            get { return this.m_programs; }
        }

        /// <summary>
        /// Returns the first video entry of the first program, or null when there are no programs
        /// or that program has no video entries. Later programs are never searched. The entry
        /// itself can also be null, because the probe-built collection leaves slots for non-video
        /// streams empty.
        /// </summary>
        public IMediaVideoInfo DefaultVideoStream
        {
            get { if (m_programs != null && m_programs.Count > 0) { if (m_programs[0].VideoStreams.Count > 0) { return m_programs[0].VideoStreams[0]; } } return null; }
        }

        /// <summary>
        /// Same rule as DefaultVideoStream, applied to the audio list of program 0.
        /// </summary>
        public IMediaAudioInfo DefaultAudioStream
        {
            get { if (m_programs != null && m_programs.Count > 0) { if (m_programs[0].AudioStreams.Count > 0) { return m_programs[0].AudioStreams[0]; } } return null; }
        }



        public int IsVideo
        {
            get { return m_isVideo; }
        }
        #endregion

        #region IMetaDataInfo
        /// <summary>
        /// Each property and its matching Get method return the same field. The Get methods make
        /// this class an IMetaDataInfo, so passing a MediaFileInfo to the IMediaInfo-style
        /// constructor path would pick its tags up through the "as" cast.
        /// </summary>
        public string Title { get { return this.m_strMediaTitle; } }
        public string Artist { get { return this.m_strMediaArtis; } }
        public string Album { get { return this.m_strMediaAlbum; } }
        public string TrackNumber { get { return this.m_strMediaTrack; } }
        public string Genre { get { return this.m_strMediaGenre; } }
        public string Year { get { return this.m_strMediaYear; } }
        public string Publisher { get { return this.m_strPublisher; } }

        public string GetArtist()
        {
            return this.m_strMediaArtis;
        }

        public string GetTitle()
        {
            return this.m_strMediaTitle;
        }

        public string GetTrackNumber()
        {
            return this.m_strMediaTrack;
        }

        public string GetAlbum()
        {
            return this.m_strMediaAlbum;
        }

        public string GetYear()
        {
            return this.m_strMediaYear;
        }

        public string GetGenre()
        {
            return this.m_strMediaGenre;
        }

        public string GetPublisher()
        {
            return this.m_strPublisher;
        }
        #endregion
    }



    /// <summary>
    /// Fixed-size array of programs, sized once in the constructor; Count is the array length.
    /// </summary>
    public class MediaProgramInfos : IMediaProgramInfos
    {
        private MediaProgramInfo[] m_items;
		
        /// <summary>
        /// Asks the native collection for its count once and fetches each program by index. A null
        /// collection throws here, and a count of 0 gives an empty array.
        /// </summary>
        public MediaProgramInfos(IProgramInfos programs)
        {
            int nCount = programs.GetCount();
            this.m_items = new MediaProgramInfo[nCount];
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                this.m_items[nIndex] = new MediaProgramInfo(programs.GetItem(nIndex));
            }
        }

        /// <summary>
        /// Copy path: each source program is rebuilt through MediaProgramInfo's copy constructor,
        /// so the new tree shares no program objects with the source.
        /// </summary>
        public MediaProgramInfos(IMediaProgramInfos programs)
        {
            int nCount = programs.Count;
            this.m_items = new MediaProgramInfo[nCount];
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                this.m_items[nIndex] = new MediaProgramInfo(programs[nIndex]);
            }
        }

        #region IMediaProgramInfos members

        public int Count
        {
            get { return this.m_items.Length; }
        }

        /// <summary>
        /// Plain array access: an index outside 0..Count-1 throws IndexOutOfRangeException.
        /// </summary>
        public IMediaProgramInfo this[int index]
        {
            get { return this.m_items[index]; }
        }
        #endregion
    }

    /// <summary>
    /// One program of the file: its id, length and bitrate plus three stream collections, all set
    /// once in a constructor.
    /// </summary>
    public class MediaProgramInfo : IMediaProgramInfo
    {
        private int m_nID;
        private double m_length;
        private int m_nBitrate;
        private IMediaVideoInfos m_videos;
        private IMediaAudioInfos m_audios;
        private IMediaSubPicInfos m_subpics;

        public MediaProgramInfo(IProgramInfo progamInfo)
        {
            this.ID = progamInfo.GetID();

            this.Length = progamInfo.GetMediaLength();
            this.Bitrate = progamInfo.GetBitrate();

            IStreamInfos streamInfos;
            // The same streamInfos variable is reused for the audio call below. Each out call
            // overwrites it before it is read, so video and audio get their own collections.
            int nCount = progamInfo.GetVideoStreamInfos(out streamInfos);
            // The collection constructors accept a null streamInfos and then build an empty list,
            // so a program without video still gets a non-null VideoStreams.
            this.VideoStreams = new MediaVideoInfos(streamInfos);

            progamInfo.GetAudioStreamInfos(out streamInfos);
            this.AudioStreams = new MediaAudioInfos(streamInfos);

            ISubPicStreamInfos subpicInfos;
            nCount = progamInfo.GetSubPicStreamInfos(out subpicInfos);
            this.SubPicStreams = new MediaSubPicInfos(subpicInfos);

        }

        /// <summary>
        /// Deep copy of a program. The video copy tolerates a null source list, but the audio and
        /// sub-picture copy constructors read Count directly, so the source must supply non-null
        /// audio and sub-picture collections.
        /// </summary>
        public MediaProgramInfo(IMediaProgramInfo progamInfo)
        {
            this.ID = progamInfo.ID;
            this.Length = progamInfo.Length;
            this.Bitrate = progamInfo.Bitrate;

            this.VideoStreams = new MediaVideoInfos(progamInfo.VideoStreams);
            this.AudioStreams = new MediaAudioInfos(progamInfo.AudioStreams);
            this.SubPicStreams = new MediaSubPicInfos(progamInfo.SubPicStreams);
        }


        #region IMediaProgramInfo members

        public int ID
        {
            get { return this.m_nID; }
            private set { this.m_nID = value; }
        }

        public double Length
        {
            get { return this.m_length; }
            private set { this.m_length = value; }
        }

        public int Bitrate
        {
            get { return this.m_nBitrate; }
            private set { this.m_nBitrate = value; }
        }

        public IMediaVideoInfos VideoStreams
        {
            get { return this.m_videos; }
            private set { this.m_videos = value; }
        }

        public IMediaAudioInfos AudioStreams
        {
            get { return this.m_audios; }
            private set { this.m_audios = value; }
        }

        public IMediaSubPicInfos SubPicStreams
        {
            get { return this.m_subpics; }
            private set { this.m_subpics = value; }
        }
        #endregion
    }

    /// <summary>
    /// Video stream list, exposed both with a typed indexer and with the IMediaStreamInfos indexer
    /// that returns the same element as the base interface.
    /// </summary>
    public class MediaVideoInfos : IMediaVideoInfos, IMediaStreamInfos
    {
        private IMediaVideoInfo[] m_items;

        /// <summary>
        /// A null streamInfos gives Count 0 and skips the loop entirely.
        /// </summary>
        public MediaVideoInfos(IStreamInfos streamInfos)
        {
            int nCount = 0;
            if (streamInfos != null)
            {
                nCount = streamInfos.GetCount();
            }
            // The array is sized to the total stream count, and only slots whose stream reports
            // VIDEO are filled. For example, streams [VIDEO, AUDIO, VIDEO] give Count 3 with items
            // 0 and 2 set and item 1 left null, so callers must expect null entries.
            this.m_items = new MediaVideoInfo[nCount];
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                IStreamInfo streamInfo = streamInfos.GetItem(nIndex);
                AV_STREAM_TYPE mediaType = streamInfo.GetType();
                switch (mediaType)
                {
                    case AV_STREAM_TYPE.VIDEO:
                        // Gets a pointer to the native video description. PtrToStructure then
                        // builds a managed CWSVideoInfo from that memory, so the pointer must be
                        // non-zero and point to data with CWSVideoInfo's layout.
                        IntPtr nativePtr = streamInfo.GetVideoInfo();
                        CWSVideoInfo structData = (CWSVideoInfo)Marshal.PtrToStructure(nativePtr, typeof(CWSVideoInfo));

                        this.m_items[nIndex] = new MediaVideoInfo(streamInfo, structData);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Copy path with the same null-source rule as the probe path. Each element is rebuilt
        /// through MediaVideoInfo's copy constructor, which reads the element's members, so a null
        /// slot in the source would throw here.
        /// </summary>
        public MediaVideoInfos(IMediaVideoInfos streamInfos)
        {
            int nCount = 0;
            if (streamInfos != null)
            {
                nCount = streamInfos.Count;
            }
            this.m_items = new MediaVideoInfo[nCount];
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                this.m_items[nIndex] = new MediaVideoInfo(streamInfos[nIndex]);
            }
        }

        #region IMediaStreamInfos members

		/// <summary>
		/// Explicit interface member: callers holding only IMediaStreamInfos get the same array
		/// element, typed as the common stream interface.
		/// </summary>
		IMediaStreamInfo IMediaStreamInfos.this[int index]
        {
            get { return this.m_items[index]; }
        }

        #endregion

        public int Count
        {
            get { return this.m_items.Length; }
        }

		public IMediaVideoInfo this[int index]
        {
            get { return this.m_items[index]; }
        }
    }


    /// <summary>
    /// Audio stream list, built like the video list, with slots for non-audio streams left null.
    /// </summary>
    public class MediaAudioInfos : IMediaAudioInfos, IMediaStreamInfos
    {
        private IMediaAudioInfo[] m_items;

        public MediaAudioInfos(IStreamInfos streamInfos)
        {
            int nCount = 0;
            if (streamInfos != null)
            {
                nCount = streamInfos.GetCount();
            }
            // Sized to all streams, with only AUDIO entries filled; for [VIDEO, AUDIO] this gives
            // Count 2 with item 0 null and item 1 set.
            this.m_items = new MediaAudioInfo[nCount];
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                IStreamInfo streamInfo = streamInfos.GetItem(nIndex);
                AV_STREAM_TYPE mediaType = streamInfo.GetType();
                switch (mediaType)
                {
                    case AV_STREAM_TYPE.AUDIO:
                        // Same native-pointer contract as video, read into a CWSAudioInfo.
                        IntPtr nativePtr = streamInfo.GetAudioInfo();
                        CWSAudioInfo structData = (CWSAudioInfo)Marshal.PtrToStructure(nativePtr, typeof(CWSAudioInfo));

                        this.m_items[nIndex] = new MediaAudioInfo(streamInfo, structData);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Unlike the video copy constructor, this one has no null check, so a null source throws
        /// when Count is read.
        /// </summary>
        public MediaAudioInfos(IMediaAudioInfos streamInfos)
        {
            int nCount = 0;
            nCount = streamInfos.Count;

            this.m_items = new MediaAudioInfo[nCount];
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                this.m_items[nIndex] = new MediaAudioInfo(streamInfos[nIndex]);
            }
        }

        #region IMediaStreamInfos members

		/// <summary>
		/// Explicit IMediaStreamInfos indexer returning the same element as the typed one.
		/// </summary>
		IMediaStreamInfo IMediaStreamInfos.this[int index]
        {
            get { return this.m_items[index]; }
        }
        #endregion

        public int Count
        {
            get { return this.m_items.Length; }
        }

		public IMediaAudioInfo this[int index]
        {
            get { return this.m_items[index]; }
        }


    }

    /// <summary>
    /// Sub-picture stream list. Unlike video and audio, there is no stream-type filter, so every
    /// slot is filled.
    /// </summary>
    public class MediaSubPicInfos : IMediaSubPicInfos, IMediaStreamInfos
    {
        private IMediaSubPicInfo[] m_items;

        /// <summary>
        /// A null source gives an empty list, and otherwise each native item is wrapped in order.
        /// </summary>
        public MediaSubPicInfos(ISubPicStreamInfos streamInfos)
        {
            int nCount = 0;
            if (streamInfos != null)
            {
                nCount = streamInfos.GetCount();
            }
            this.m_items = new MediaSubPicInfo[nCount];
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                ISubPicStreamInfo subPicStreamInfo = streamInfos.GetItem(nIndex);
                this.m_items[nIndex] = new MediaSubPicInfo(subPicStreamInfo);
            }
        }

        /// <summary>
        /// Copy path with no null check on the source collection.
        /// </summary>
        public MediaSubPicInfos(IMediaSubPicInfos streamInfos)
        {
            int nCount = 0;
            nCount = streamInfos.Count;

            this.m_items = new MediaSubPicInfo[nCount];
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                this.m_items[nIndex] = new MediaSubPicInfo(streamInfos[nIndex]);
            }
        }

        #region IMediaStreamInfos members

		IMediaStreamInfo IMediaStreamInfos.this[int index]
        {
            get { return this.m_items[index]; }
        }
        #endregion

        public int Count
        {
            get { return this.m_items.Length; }
        }

        public IMediaSubPicInfo this[int index]
        {
            get { return this.m_items[index]; }
        }
    }

    /// <summary>
    /// Holds the fields common to every stream kind. The protected setters let the derived video,
    /// audio and sub-picture classes set them during construction, while callers can only read
    /// them.
    /// </summary>
    public class MediaStreamInfo : IMediaStreamInfo
	{

        int m_id;
        uint m_fourCC;
        /// <summary>
        /// The empty-string defaults last only until a constructor runs, because both constructors
        /// assign whatever the source returns, null included.
        /// </summary>
        string m_codecName = string.Empty;
        string m_codecDescirption = string.Empty;
		int m_bitrate;
		double m_length;

        /// <summary>
        /// Reads the shared stream fields from the native stream object; the derived classes then
        /// add their kind-specific fields.
        /// </summary>
        public MediaStreamInfo(IStreamInfo streamInfo)
        {
            this.Id = streamInfo.GetID();
            this.FourCC = streamInfo.GetFourCC();
            this.CodecName = streamInfo.GetName();
            this.CodecDescription = streamInfo.GetDescription();
            this.Bitrate = streamInfo.GetBitRate();
            this.Length = streamInfo.GetLength();
        }

        /// <summary>
        /// Copy path: reads the same six values from another managed stream object.
        /// </summary>
        public MediaStreamInfo(IMediaStreamInfo streamInfo)
        {
            this.Id = streamInfo.Id;
            this.FourCC = streamInfo.FourCC;
            this.CodecName = streamInfo.CodecName;
            this.CodecDescription = streamInfo.CodecDescription;
            this.Bitrate = streamInfo.Bitrate;
            this.Length = streamInfo.Length;
        }					
		
		#region IMediaStreamInfo members

        public int Id
        {
            get { return this.m_id; }
            protected set { this.m_id = value; }
        }

        public uint FourCC
        {
            get { return this.m_fourCC; }
            protected set { this.m_fourCC = value; }
        }
        public string CodecName
        {
            get { return this.m_codecName; }
            protected set { this.m_codecName = value; }
        }
        public string CodecDescription
        {
            get { return this.m_codecDescirption; }
            protected set { this.m_codecDescirption = value; }
        }
        public int Bitrate
        {
            get { return this.m_bitrate; }
            protected set { this.m_bitrate = value; }
        }
        public double Length
        {
            get { return this.m_length; }
            protected set { this.m_length = value; }
        }
        #endregion
    }

	/// <summary>
	/// Video stream: the shared fields come from the base constructor, and picture geometry, timing
	/// and capability flags come from the native CWSVideoInfo or from another IMediaVideoInfo.
	/// </summary>
	public class MediaVideoInfo : MediaStreamInfo, IMediaVideoInfo, IMediaStreamInfo
	{

        #region IMediaVideoInfo
		int m_width;
        int m_height;
        double m_framerate;
        int		m_TotalFrames ;
		int		m_Xratio ;
		int 	m_Yratio;
		uint	m_compression;
		int     m_nBitsDepth;
	    MEDIA_CAPABILITIES m_CapsFlag;
        /// <summary>
        /// The base constructor runs first and reads id, codec, bitrate and length from streamInfo;
        /// the native struct then supplies the video-only values.
        /// </summary>
        public MediaVideoInfo(IStreamInfo streamInfo, CWSVideoInfo source)
            : base(streamInfo)
        {
            this.Width = source.Width;
            this.Height = source.Height;
            this.FrameRate = source.FrameRate;
            this.TotalFrames = source.TotalFrames;
            this.xratio = source.xratio;
            this.yratio = source.yratio;
            this.Compression = source.Compression;
            this.BitsDepth = source.BitsDepth;
            this.CapsFlag = source.CapsFlag;
        }

        /// <summary>
        /// Copies all video fields from another managed instance, so a copied tree matches the
        /// probed one field for field.
        /// </summary>
        public MediaVideoInfo(IMediaVideoInfo streamInfo)
            : base(streamInfo)
        {
            this.Width = streamInfo.Width;
            this.Height = streamInfo.Height;
            this.FrameRate = streamInfo.FrameRate;
            this.TotalFrames = streamInfo.TotalFrames;
            this.xratio = streamInfo.xratio;
            this.yratio = streamInfo.yratio;
            this.Compression = streamInfo.Compression;
            this.BitsDepth = streamInfo.BitsDepth;
            this.CapsFlag = streamInfo.CapsFlag;
        }
		#region IMediaVideoInfo members

		

        public int Width
        {
            get { return this.m_width; }
            private set { this.m_width = value; }
        }

        public int Height
        {
            get { return this.m_height; }
            private set { this.m_height = value; }
        }

        public double FrameRate
        {
            get { return this.m_framerate; }
            private set { this.m_framerate = value; }
        }

        public int TotalFrames
        {
            get { return this.m_TotalFrames; }
            private set { this.m_TotalFrames = value; }
        }

        public int xratio
        {
            get { return this.m_Xratio; }
            private set { this.m_Xratio = value; }
        }

        public int yratio
        {
            get { return this.m_Yratio; }
            private set { this.m_Yratio = value; }
        }

        public uint Compression
        {
            get { return this.m_compression; }
            private set { this.m_compression = value; }
        }

        public int BitsDepth
        {
            get { return this.m_nBitsDepth; }
            private set { this.m_nBitsDepth = value; }
        }

        public MEDIA_CAPABILITIES CapsFlag
        {
            get { return this.m_CapsFlag; }
            private set { this.m_CapsFlag = value; }
        }
        #endregion
        #endregion
	}					

	/// <summary>
	/// Audio stream: shared fields from the base constructor, plus sample format and capability
	/// flags from CWSAudioInfo or from another IMediaAudioInfo.
	/// </summary>
	public class MediaAudioInfo : MediaStreamInfo, IMediaAudioInfo, IMediaStreamInfo
	{	

	    #region IMediaAudioInfo
        int m_nSampleRate ;
        int m_nChannels ;
        int m_nBitsPerSample ;
		int	m_nTotalByte ;
	    MEDIA_CAPABILITIES m_CapsFlag;
        public MediaAudioInfo(IStreamInfo streamInfo, CWSAudioInfo source)
            : base(streamInfo)
        {
            this.SampleRate = source.SampleRate;
            this.Channels = source.Channels;
            this.BitSperSample = source.BitSperSample;
            // ByteSperSecond is stored in m_nTotalByte, and the ByteSperSecond property reads that
            // same field back.
            this.ByteSperSecond = source.ByteSperSecond;
            this.CapsFlag = source.CapsFlag;
        }

        /// <summary>
        /// Copy path, reading the five audio values from another managed instance.
        /// </summary>
        public MediaAudioInfo(IMediaAudioInfo streamInfo)
            : base(streamInfo)
        {
            this.SampleRate = streamInfo.SampleRate;
            this.Channels = streamInfo.Channels;
            this.BitSperSample = streamInfo.BitSperSample;
            this.ByteSperSecond = streamInfo.ByteSperSecond;
            this.CapsFlag = streamInfo.CapsFlag;
        }

		#region IMediaAudioInfo Members

		

        public int SampleRate
        {
            get { return this.m_nSampleRate; }
            private set { this.m_nSampleRate = value; }
        }

        public int Channels
        {
            get { return this.m_nChannels; }
            private set { this.m_nChannels = value; }
        }

        public int BitSperSample
        {
            get { return this.m_nBitsPerSample; }
            private set { this.m_nBitsPerSample = value; }
        }

        public int ByteSperSecond
        {
            get { return this.m_nTotalByte; }
            private set { this.m_nTotalByte = value; }
        }

        public MEDIA_CAPABILITIES CapsFlag
        {
            get { return this.m_CapsFlag; }
            private set { this.m_CapsFlag = value; }
        }
        #endregion

        #endregion
	}					

	/// <summary>
	/// A sub-picture (subtitle) stream has only the fields shared by every stream kind.
	/// </summary>
	public class MediaSubPicInfo : MediaStreamInfo, IMediaSubPicInfo, IMediaStreamInfo
	{
        /// <summary>
        /// Adds nothing to the base: the native sub-picture stream goes straight to the base
        /// constructor, which reads the shared fields.
        /// </summary>
        public MediaSubPicInfo(ISubPicStreamInfo streamInfo)
            : base(streamInfo)
        {
        }

        /// <summary>
        /// Copy path, likewise handled entirely by the base copy constructor.
        /// </summary>
        public MediaSubPicInfo(IMediaSubPicInfo streamInfo)
            : base(streamInfo)
        {
        }
	}
}
