/*
 * Casts an object to ThreadExceptionEventHandler; null passes through, other types throw
 * InvalidCastException.
 */
using System.Threading;

namespace A
{
	internal sealed class ThreadExceptionHandlerCast
	{
		internal static ThreadExceptionEventHandler FromObject(object value)
		{
			return (ThreadExceptionEventHandler)value;
		}
	}
}
