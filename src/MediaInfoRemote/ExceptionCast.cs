/*
 * Casts an object to Exception with as, returning null for non-exceptions.
 */
using System;

#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class ExceptionCast {
  internal static Exception Convert(object value) {
    return value as Exception;
  }
}
}
