/*
 * Static MediaFileInfo slot that both GetMediaInfo overloads start from and return when decoding
 * yields nothing.
 */
#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class DefaultMediaInfo {
  internal static Syromex.Multimedia.Interfaces.MediaFileInfo Value;
}
}
