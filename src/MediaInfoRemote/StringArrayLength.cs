/*
 * Returns a string array's length as nuint; null throws NullReferenceException.
 */
#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class StringArrayLength {
  internal static nuint Get (string[] items) {
    return (nuint)items.Length;
  }
}
}
