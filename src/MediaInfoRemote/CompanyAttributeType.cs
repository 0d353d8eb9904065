/*
 * Returns the RuntimeTypeHandle of AssemblyCompanyAttribute, taken through typeof on every call.
 */
using System;
using System.Reflection;

#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class CompanyAttributeType {
  internal static RuntimeTypeHandle GetHandle () {
    return typeof(AssemblyCompanyAttribute).TypeHandle;
  }
}
}
