using System.Runtime.InteropServices;

namespace Syromex.Multimedia.MediaInfo
{
	/// <summary>
	/// Clients bind by vtable slot, not DispId, so method order and signatures must stay fixed
	/// under this Guid.
	/// </summary>
	[ComVisible(true)]
	[Guid("9FD71DC2-A66E-486E-B2EC-D06272983395")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IRemoteMediaInfo
	{
		[DispId(1)]
		A.THM GetThumbnail([MarshalAs(UnmanagedType.BStr)] string fileName, int width, int height, A.MNM decModel, ref double startTime);

		[DispId(2)]
		A.YLM GetMediaInfo([MarshalAs(UnmanagedType.BStr)] string fileName, A.JPM fileType, A.MNM decModel);

		[DispId(3)]
		A.THM GetThumbnail([MarshalAs(UnmanagedType.BStr)] string fileName, [MarshalAs(UnmanagedType.Interface)] A.BPC source, int width, int height, A.MNM decModel, ref double startTime);

		[DispId(4)]
		A.YLM GetMediaInfo([MarshalAs(UnmanagedType.BStr)] string fileName, [MarshalAs(UnmanagedType.Interface)] A.BPC source, A.JPM fileType, A.MNM decModel);
	}
}
