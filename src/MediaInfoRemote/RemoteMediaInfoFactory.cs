using Syromex.Multimedia.MediaInfo;

using System;

namespace MediaInfoRemote {

public static class RemoteMediaInfoFactory {
  /// <summary>
  /// Windows-family platforms sort below Unix in PlatformID, so they get the COM-backed PTM object;
  /// other platforms build RemoteMediaInfo directly.
  /// </summary>
  public static IRemoteMediaInfo Create () {
    if (Environment.OSVersion.Platform < PlatformID.Unix) {
      return RemoteMediaInfoCast.Convert(new PTM());
    }
    else {
      UAN.AB(string.Empty);
      return new RemoteMediaInfo();
    }
  }
}
}
