namespace MediaInfoRemote {
/// <summary>
/// Direct cast to IRemoteMediaInfo; throws InvalidCastException if the object does not implement
/// it.
/// </summary>
internal sealed class RemoteMediaInfoCast {
  internal static Syromex.Multimedia.MediaInfo.IRemoteMediaInfo Convert (object value) {
    return (Syromex.Multimedia.MediaInfo.IRemoteMediaInfo)value;
  }
}
}
