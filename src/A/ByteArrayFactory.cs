/*
 * Allocates a new zero-filled byte array of the given length; negative lengths throw.
 */
namespace A
{
	internal sealed class ByteArrayFactory
	{
		internal static byte[] Create(int length)
		{
			return new byte[length];
		}
	}
}
