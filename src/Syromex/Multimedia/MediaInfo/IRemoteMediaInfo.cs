/*
 * Declares an IUnknown-based COM interface for getting thumbnails and media file details, so
 * clients bind by vtable slot in declaration order and reordering members breaks them. Each call
 * comes in two forms: one reads the file by name, the other also takes an IComFileProvider source.
 */
using System.Runtime.InteropServices;

using Syromex.Multimedia.Interfaces;

namespace Syromex.Multimedia.MediaInfo
{
	[ComVisible(true)]
	[Guid("9FD71DC2-A66E-486E-B2EC-D06272983395")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IRemoteMediaInfo
	{
		[DispId(1)]
		IMarshalBitmapData GetThumbnail([MarshalAs(UnmanagedType.BStr)] string fileName, int width, int height, DEC_MODEL decModel, ref double startTime);

		[DispId(2)]
		IMediaFileInfo GetMediaInfo([MarshalAs(UnmanagedType.BStr)] string fileName, FILE_TYPE fileType, DEC_MODEL decModel);

		[DispId(3)]
		IMarshalBitmapData GetThumbnail([MarshalAs(UnmanagedType.BStr)] string fileName, [MarshalAs(UnmanagedType.Interface)] IComFileProvider source, int width, int height, DEC_MODEL decModel, ref double startTime);

		[DispId(4)]
		IMediaFileInfo GetMediaInfo([MarshalAs(UnmanagedType.BStr)] string fileName, [MarshalAs(UnmanagedType.Interface)] IComFileProvider source, FILE_TYPE fileType, DEC_MODEL decModel);
	}
}
