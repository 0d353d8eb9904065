/*
 * Hard-casts an object to AssemblyCompanyAttribute; any other non-null type throws
 * InvalidCastException.
 */
using System.Reflection;

#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class CompanyAttributeCast {
  internal static AssemblyCompanyAttribute Convert (object value) {
    return (AssemblyCompanyAttribute)value;
  }
}
}
