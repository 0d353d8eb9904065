/*
 * Hard-casts an object to FileVersionInfo; null passes through as null.
 */
using System.Diagnostics;

#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class VersionInfoCast {
  internal static FileVersionInfo Convert(object value) {
    return (FileVersionInfo)value;
  }
}
}
