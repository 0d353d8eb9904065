/*
 * Returns a new char array of the given length, each element '\0'.
 */
#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class CharArrayFactory {
  internal static char[] Create (int length) {
    return new char[length];
  }
}
}
