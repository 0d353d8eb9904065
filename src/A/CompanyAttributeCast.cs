/*
 * Casts an object to AssemblyCompanyAttribute; null passes through, other types throw
 * InvalidCastException.
 */
using System.Reflection;

namespace A
{
	internal sealed class CompanyAttributeCast
	{
		internal static AssemblyCompanyAttribute FromObject(object value)
		{
			return (AssemblyCompanyAttribute)value;
		}
	}
}
