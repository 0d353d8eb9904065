// Stand-in for the maker's COM library: releases what a caller's provider handed out.
using System;
using System.Runtime.InteropServices;

namespace Syromex.COM
{
	public static class COMHelper
	{
		/// <summary>
		/// Releases obj, a COM object or a managed one; null is allowed.
		/// </summary>
		public static void DisposeComObject(object obj)
		{
			if (obj != null && Marshal.IsComObject(obj))
			{
				Marshal.ReleaseComObject(obj);
			}
			else if (obj is IDisposable)
			{
				((IDisposable)obj).Dispose();
			}
		}
	}
}
