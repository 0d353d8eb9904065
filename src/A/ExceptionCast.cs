/*
 * Converts an object to Exception with as, yielding null instead of throwing on mismatch.
 */
using System;

namespace A
{
	internal sealed class ExceptionCast
	{
		internal static Exception AsException(object value)
		{
			return value as Exception;
		}
	}
}
