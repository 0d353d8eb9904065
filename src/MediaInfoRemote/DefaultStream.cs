/*
 * Static IStream slot used as the starting stream in the provider-based GetThumbnail.
 */
#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class DefaultStream {
  internal static System.Runtime.InteropServices.ComTypes.IStream Value;
}
}
