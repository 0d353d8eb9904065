/*
 * Casts an object to AssemblyProductAttribute; null passes through, other types throw
 * InvalidCastException.
 */
using System.Reflection;

namespace A
{
	internal sealed class ProductAttributeCast
	{
		internal static AssemblyProductAttribute FromObject(object value)
		{
			return (AssemblyProductAttribute)value;
		}
	}
}
