/*
 * Holds one shared static MemoryStream, null until assigned; every caller sees one instance.
 */
using System.IO;

namespace A
{
	internal sealed class MemoryStreamField
	{
		internal static MemoryStream Value;
	}
}
