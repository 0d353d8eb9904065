/*
 * Returns the runtime type handle of AssemblyCompanyAttribute, the same on every call.
 */
using System;
using System.Reflection;

namespace A
{
	internal sealed class CompanyAttributeType
	{
		internal static RuntimeTypeHandle Handle()
		{
			return typeof(AssemblyCompanyAttribute).TypeHandle;
		}
	}
}
