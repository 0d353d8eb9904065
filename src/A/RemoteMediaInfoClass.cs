/*
 * Declares a COM coclass for the remote media-info component; new activates the registered object
 * by its class GUID, repeated as string constants.
 */
using System.Runtime.InteropServices;

namespace A
{
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("Syromex.Multimedia.RemoteMediaInfo2")]
	[Guid("C108C50F-2202-4D8E-963C-A2D8134E3B4E")]
	public class RemoteMediaInfoClass
	{
		public const string ClassId = "C108C50F-2202-4D8E-963C-A2D8134E3B4E";

		public const string ProgIdName = "Syromex.Multimedia.RemoteMediaInfo2";
	}
}
