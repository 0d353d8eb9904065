/*
 * Returns an object array's length as an unsigned native-sized integer; null input throws.
 */
namespace A
{
	internal sealed class ObjectArrayLength
	{
		internal static nuint Of(object[] array)
		{
			return (nuint)array.Length;
		}
	}
}
