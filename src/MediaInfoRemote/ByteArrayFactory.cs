/*
 * Returns a new zero-filled byte array; a negative length throws OverflowException.
 */
#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class ByteArrayFactory {
  internal static byte[] Create(int length) {
    return new byte[length];
  }
}
}
