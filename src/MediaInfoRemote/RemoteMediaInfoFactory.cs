using Syromex.Multimedia.MediaInfo;

using System;

namespace MediaInfoRemote {

public static class RemoteMediaInfoFactory {
  /// <summary>
  /// Windows-family platforms sort below Unix in PlatformID, so they get the COM-backed
  /// CoRemoteMediaInfo object; other platforms build RemoteMediaInfo directly.
  /// </summary>
  public static IRemoteMediaInfo Create () {
    if (Environment.OSVersion.Platform < PlatformID.Unix) {
      return RemoteMediaInfoCast.Convert(new CoRemoteMediaInfo());
    }
    else {
      Syromex.Multimedia.MediaUtils.Init(string.Empty);
      return new RemoteMediaInfo();
    }
  }
}
}
