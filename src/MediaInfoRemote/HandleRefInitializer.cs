/*
 * Overwrites a HandleRef with its default value: null wrapper and a zero handle.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class HandleRefInitializer {
  internal static void Reset(ref HandleRef handle) {
    handle = new HandleRef();
  }
}
}
