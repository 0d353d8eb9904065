// Stand-in for the maker's COM library: the server's object count and its periodic check.
using System;
using System.Threading;

namespace Syromex.COM
{
	public static class ComServer
	{
		internal static int refCount;
		private static Timer checkTimer;

		/// <summary>
		/// Raised at each check while no object is alive.
		/// </summary>
		public static event EventHandler LastRelease;

		public static int RefCount
		{
			get { return refCount; }
		}

		/// <summary>
		/// Checks every interval milliseconds whether any object is alive.
		/// </summary>
		public static void Initialize(int interval)
		{
			checkTimer = new Timer(Check, null, interval, interval);
		}

		private static void Check(object state)
		{
			EventHandler handler = LastRelease;
			if (RefCount == 0 && handler != null)
			{
				handler(null, EventArgs.Empty);
			}
		}
	}
}
