/*
 * Concatenates two strings; a null operand counts as empty.
 */
#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class StringConcat {
  internal static string Join (string first, string second) {
    return first + second;
  }
}
}
