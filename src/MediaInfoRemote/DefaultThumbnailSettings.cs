/*
 * Static VideoThumbSrvSetting slot passed as the settings argument when VideoThumbnail is built.
 */
#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class DefaultThumbnailSettings {
  internal static Syromex.Multimedia.VideoThumbSrvSetting Value;
}
}
