/*
 * Returns the RuntimeTypeHandle of AssemblyProductAttribute, taken through typeof on every call.
 */
using System;
using System.Reflection;

#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class ProductAttributeType {
  internal static RuntimeTypeHandle GetHandle () {
    return typeof(AssemblyProductAttribute).TypeHandle;
  }
}
}
