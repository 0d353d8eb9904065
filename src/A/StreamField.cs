/*
 * Holds one shared static COM IStream reference, null until some code assigns it.
 */
using System.Runtime.InteropServices.ComTypes;

namespace A
{
	internal sealed class StreamField
	{
		internal static IStream Value;
	}
}
