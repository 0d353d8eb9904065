/*
 * Compares two IntPtr values by address, true when they differ.
 */
using System;

#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class PointerInequality {
  internal static bool AreDifferent (IntPtr left, IntPtr right) {
    return left != right;
  }
}
}
