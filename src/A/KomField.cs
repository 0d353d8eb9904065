/*
 * Holds one shared static KOM reference, null until some code assigns it.
 */
namespace A
{
	internal sealed class KomField
	{
		internal static KOM Value;
	}
}
