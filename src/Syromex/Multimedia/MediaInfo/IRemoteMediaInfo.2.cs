using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using Syromex.COM;

namespace Syromex.Multimedia.MediaInfo
{
	/// <summary>
	/// IUnknown-only interface, so the DispIds are not used for binding. Method order is the vtable
	/// layout and must stay fixed for existing clients.
	/// </summary>
	[ComVisible(true), Guid("9FD71DC2-A66E-486E-B2EC-D06272983395")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IRemoteMediaInfo
	{
		[DispId(1)]
		IMarshalBitmapData GetThumbnail([MarshalAs(UnmanagedType.BStr)] String fileName, int width, int height, DEC_MODEL decModel, ref double startTime);
		[DispId(2)]
		IMediaFileInfo GetMediaInfo([MarshalAs(UnmanagedType.BStr)] String fileName, FILE_TYPE fileType, DEC_MODEL decModel);

		[DispId(3)]
		IMarshalBitmapData GetThumbnail([MarshalAs(UnmanagedType.BStr)] String fileName, [MarshalAs(UnmanagedType.Interface)] IComFileProvider source, int width, int height, DEC_MODEL decModel, ref double startTime);

		[DispId(4)]
		IMediaFileInfo GetMediaInfo([MarshalAs(UnmanagedType.BStr)] String fileName, [MarshalAs(UnmanagedType.Interface)] IComFileProvider source, FILE_TYPE fileType, DEC_MODEL decModel);
	}
}
