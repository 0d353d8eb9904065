/*
 * Holds one shared static byte array, null until some code assigns it.
 */
namespace A
{
	internal sealed class BufferField
	{
		internal static byte[] Value;
	}
}
