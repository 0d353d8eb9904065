/*
 * Holds one shared static JMM reference, null until some code assigns it.
 */
namespace A
{
	internal sealed class JmmField
	{
		internal static JMM Value;
	}
}
