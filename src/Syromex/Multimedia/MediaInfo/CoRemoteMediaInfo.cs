/*
 * Constructing this class with new asks COM to create the object registered under the CLSID in its
 * Guid attribute, giving a wrapper that callers cast to the interface they need.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using Marshal = System.Runtime.InteropServices.Marshal;

using Syromex.Multimedia.Interfaces;
using Syromex.COM;

using TRACE = Syromex.COM.COMHelper;
using Syromex.Multimedia;

namespace Syromex.Multimedia.MediaInfo
{
	/// <summary>
	/// The Guid and ProgId values must stay equal to the constants below and to those on
	/// RemoteMediaInfo, because nothing checks that they match.
	/// </summary>
	[
		System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None),
		System.Runtime.InteropServices.ProgId("Syromex.Multimedia.RemoteMediaInfo2"),
		System.Runtime.InteropServices.Guid("09F552D4-0076-4BBC-B59C-1C01C02ECADC")
	]
	[ComImport()]
	public class CoRemoteMediaInfo
	{
		/// <summary>
		/// CLSID of CoRemoteMediaInfo.
		/// </summary>
		public const string CLSID_RemoteMediaInfo = "09F552D4-0076-4BBC-B59C-1C01C02ECADC";
		/// <summary>
		/// ProgID of CoRemoteMediaInfo.
		/// </summary>
		public const string PROGID_RemoteMediaInfo = "Syromex.Multimedia.RemoteMediaInfo2";
	}
}
