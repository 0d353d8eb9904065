using System;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Drawing.Imaging;
using System.Drawing;

using Syromex.Multimedia;
using Syromex.Multimedia.Interfaces;
using Syromex.COM;

namespace Syromex.Multimedia.MediaInfo
{
	/// <summary>
	/// Helper class.
	/// </summary>
	public static class RemoteMediaInfoHelper
	{
		/// <summary>
		/// On Windows this goes through COM activation, which starts this server out of process.
		/// Elsewhere it builds the object in process after initializing the media libraries.
		/// </summary>
		public static IRemoteMediaInfo CreateInstance()
		{
			// PlatformID values below Unix are the Win32 family.
			if (Environment.OSVersion.Platform < PlatformID.Unix)
			{
				return new CoRemoteMediaInfo() as IRemoteMediaInfo;
			}
			else
			{
				MediaUtils.Init(String.Empty);

				return new RemoteMediaInfo();
			}
		}
	}

	[ComVisible(true), Guid("09F552D4-0076-4BBC-B59C-1C01C02ECADC"), ProgId("Syromex.Multimedia.RemoteMediaInfo2"), ClassInterface(ClassInterfaceType.None)]
	public class RemoteMediaInfo : Syromex.COM.ComObject, IRemoteMediaInfo
	{
		public RemoteMediaInfo()
		{
			// Single use: each client activation gets its own server process.
			this.connectionType = ComRegistrationConnectionType.SingleUse;
		}

		/// <summary>
		/// Registers the class factory for the type that declares this method.
		/// </summary>
		public static bool RegisterFactory()
		{
			MethodBase method = System.Reflection.MethodInfo.GetCurrentMethod();
			Type type = method.DeclaringType;
			return RegisterClassFactoryByType(type, RegistrationConnectionType.SingleUse);
		}

		#region IRemoteMediaInfo Members

		/// <summary>
		/// Extracts a thumbnail from a media file.
		/// </summary>
		/// <param name="fileName">File to extract.</param>
		/// <returns>Thumbnail bitmap, or null.</returns>
		private Bitmap FindThumbnail(String fileName, int width, int height, DEC_MODEL decModel, ref double startTime)
		{
			// The thumbnail source is disposed before returning. The bitmap returned by it is
			// owned by the caller.
			using (VideoThumbnail videoThumbnail = new VideoThumbnail(fileName, new Size(width, height), decModel))
			{
				return videoThumbnail.FindThumbnail(ref startTime);
			}
		}

		/// <summary>
		/// Gets thumbnail with specified file.
		/// </summary>
		/// <param name="fileName">File to extract.</param>
		/// <returns>Returns bitmap with specified size.</returns>
		/// <remarks>This property try to gets the thumbnail with specified file. Whether the file is a media file, or a WMV file.</remarks>
		public IMarshalBitmapData GetThumbnail(String fileName, int width, int height, DEC_MODEL decModel, ref double startTime)
		{
			// Every failure is traced and reported as null, so no exception crosses the COM
			// boundary.
			try
			{
				Bitmap bitmap = this.FindThumbnail(fileName, width, height, decModel, ref startTime);
				if (bitmap != null)
				{
					// The bitmap is disposed after its data is copied into the marshalable object.
					using (bitmap)
					{
						return MarshalBitmapData.FromBitmap(bitmap);
					}
				}

				// When no frame can be decoded, falls back to the picture stored in the file's
				// WM/Picture metadata.
				using (WMMetaDataReader wmReader = new WMMetaDataReader(fileName))
				{
					bitmap = wmReader.GetImageBinaryFieldName("WM/Picture") as Bitmap;
				}

				if (bitmap != null)
				{
					using (bitmap)
					{
						return MarshalBitmapData.FromBitmap(bitmap);
					}
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
			}

			return null;
		}

		/// <summary>
		/// Stream-based variant. Like the other overload, it writes the position actually used back
		/// into startTime.
		/// </summary>
		public IMarshalBitmapData GetThumbnail(String fileName, IComFileProvider pSource, int width, int height, DEC_MODEL decModel, ref double startTime)
		{
			try
			{
				using (VideoThumbnail thumbnail = new VideoThumbnail(fileName, pSource, new Size(width, height), decModel, null, null))
				{
					using (Bitmap bitmap = thumbnail.FindThumbnail(ref startTime))
					{
						if (bitmap != null)
						{
							return MarshalBitmapData.FromBitmap(bitmap);
						}
					}
				}

				WMMetaDataReader wmReader;
				IStream outStream = null;
				try
				{
					// When a provider is given, the metadata fallback reads from the provider rather
					// than from fileName.
					if (pSource != null)
					{
						outStream = pSource.OpenRead(0);
						wmReader = new WMMetaDataReader(outStream);
					}
					else
					{
						wmReader = new WMMetaDataReader(fileName);
					}

					using (wmReader)
					{
						using (Bitmap bitmap = wmReader.GetImageBinaryFieldName("WM/Picture") as Bitmap)
						{
							if (bitmap != null)
							{
								return MarshalBitmapData.FromBitmap(bitmap);
							}
						}
					}
				}
				finally
				{
					// Releases the opened stream even if making the reader or reading the picture
					// throws. outStream is null when no provider was given.
					Syromex.COM.COMHelper.DisposeComObject(outStream);
				}

			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
			}

			return null;
		}

		/// <summary>
		/// Gets media file information.
		/// </summary>
		/// <param name="fileName">File to extract.</param>
		/// <returns>Media information.</returns>
		public IMediaFileInfo GetMediaInfo(String fileName, FILE_TYPE fileType, DEC_MODEL decModel)
		{
			// Returns null both when the decoder finds no information and when it throws.
			MediaFileInfo remoteInfo = null;
			try
			{
				IMediaInfo info = MediaDecodeManager.GetMediaInfo(fileName, fileType, decModel);
				if (info != null)
				{
					// The values are copied into a managed object before the COM object is
					// released, because FinalReleaseComObject invalidates info.
					remoteInfo = new MediaFileInfo(info);
					Marshal.FinalReleaseComObject(info);
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("Remote.GetMediaInfo Error:" + e.Message);
				System.Diagnostics.Trace.Write(e.StackTrace);
			}

			return remoteInfo;
		}

		/// <summary>
		/// Gets media file information.
		/// </summary>
		/// <param name="fileName">File to extract.</param>
		/// <returns>Media information.</returns>
		public IMediaFileInfo GetMediaInfo(String fileName, IComFileProvider source, FILE_TYPE fileType, DEC_MODEL decModel)
		{
			MediaFileInfo remoteInfo = null;
			try
			{
				IMediaInfo info = MediaDecodeManager.GetMediaInfo(fileName, source, fileType, decModel);
				if (info != null)
				{
					remoteInfo = new MediaFileInfo(info);
					Marshal.FinalReleaseComObject(info);
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("Remote.GetMediaInfo Error:" + e.Message);
				System.Diagnostics.Trace.Write(e.StackTrace);
			}

			return remoteInfo;
		}

		#endregion
	}

}
