/*
 * Casts an object to EventHandler; null passes through, other types throw InvalidCastException.
 */
using System;

namespace A
{
	internal sealed class EventHandlerCast
	{
		internal static EventHandler FromObject(object value)
		{
			return (EventHandler)value;
		}
	}
}
