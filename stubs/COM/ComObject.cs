// Stand-in for the maker's COM library: no COM runtime runs here, so a class factory is only
// recorded, and each live object counts in ComServer.RefCount until it is finalized.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Syromex.COM
{
	public enum ComRegistrationConnectionType
	{
		SingleUse
	}

	/// <summary>
	/// Base of the classes that the server hands out.
	/// </summary>
	public class ComObject
	{
		private static readonly Dictionary<Guid, Type> registeredClasses = new Dictionary<Guid, Type>();

		protected ComRegistrationConnectionType connectionType;

		public ComObject()
		{
			Interlocked.Increment(ref ComServer.refCount);
		}

		~ComObject()
		{
			Interlocked.Decrement(ref ComServer.refCount);
		}

		/// <summary>
		/// Records the class factory of type by its Guid; false when that Guid is already taken.
		/// </summary>
		public static bool RegisterClassFactoryByType(Type type, RegistrationConnectionType connection)
		{
			lock (registeredClasses)
			{
				if (registeredClasses.ContainsKey(type.GUID))
				{
					return false;
				}
				registeredClasses.Add(type.GUID, type);
				return true;
			}
		}
	}
}
