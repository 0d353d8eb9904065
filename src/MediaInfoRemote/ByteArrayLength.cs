/*
 * Returns an array's length as nuint; a null array throws NullReferenceException.
 */
#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class ByteArrayLength {
  internal static nuint Get (byte[] items) {
    return (nuint)items.Length;
  }
}
}
