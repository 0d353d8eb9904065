/*
 * Compares strings by ordinal value with ==; two nulls count as equal.
 */
#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class StringEquality {
  internal static bool AreEqual (string left, string right) {
    return left == right;
  }
}
}
