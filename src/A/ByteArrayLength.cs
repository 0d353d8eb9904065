/*
 * Returns a byte array's length as an unsigned native-sized integer; null input throws.
 */
namespace A
{
	internal sealed class ByteArrayLength
	{
		internal static nuint Of(byte[] array)
		{
			return (nuint)array.Length;
		}
	}
}
