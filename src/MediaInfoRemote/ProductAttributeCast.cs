/*
 * Hard-casts an object to AssemblyProductAttribute; any other non-null type throws
 * InvalidCastException.
 */
using System.Reflection;

#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class ProductAttributeCast {
  internal static AssemblyProductAttribute Convert (object value) {
    return (AssemblyProductAttribute)value;
  }
}
}
