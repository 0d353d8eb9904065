using Syromex.Multimedia.MediaInfo;

using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing;

namespace MediaInfoRemote {
 
[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
[ProgId("Syromex.Multimedia.RemoteMediaInfo2")]
[Guid("09F552D4-0076-4BBC-B59C-1C01C02ECADC")]
public class RemoteMediaInfo : GKK, IRemoteMediaInfo {
  #region Constructors and Destructor

  /// <summary>
  /// Binds this instance to RIL.Thread through the inherited member I.
  /// </summary>
  public RemoteMediaInfo () {
    I = RIL.Thread;
  }

  #endregion

  /// <summary>
  /// Registers the declaring type as a single-use COM class object, so each client connection gets
  /// its own server instance.
  /// </summary>
  public static bool Register() {
    MethodBase method = 
      MethodBase.GetCurrentMethod();
    Type type = method.DeclaringType;
    return GKK.NHB(type, 
      RegistrationConnectionType.SingleUse);
  }
  
  private Bitmap CreateThumbnail(string fileName, int width, int height, 
    VAN decModel, ref double startTime) {
    using (IEN generator = new IEN(fileName, new Size(width, height), decModel)) {
      return generator.GC(ref startTime);
    }
  }
  
  #region IRemoteMediaInfo Interface

  /// <summary>
  /// Tries the thumbnail generator first, then the file's embedded picture read through JEN; any
  /// failure is traced and gives null.
  /// </summary>
  public AVM GetThumbnail(string fileName, int width, int height,
    VAN decModel, ref double startTime) {
    try {
      Bitmap bitmap = CreateThumbnail(fileName, width, height, decModel, ref startTime);
      if (bitmap != null) {
        // BVM.I must copy what it needs, because the bitmap is disposed when this block ends.
        using (bitmap) {
          return BVM.I(bitmap);
        }
      }
      using (JEN reader = new JEN(fileName)) {
        bitmap = reader.Z(StringTable.Get(13)) as Bitmap;
      }
      if (bitmap != null) {
        using (bitmap) {
          return BVM.I(bitmap);
        }
      }
    }
    catch (Exception e) {
      Trace.WriteLine(e.Message);
    }
    return null;
  }

  /// <summary>
  /// Same fallback order as the path-only overload, but reads from pSource when it is given; the
  /// stream taken from it is always passed to BKK.I afterwards.
  /// </summary>
  public AVM GetThumbnail(string fileName, UIL pSource,
    int width, int height, VAN decModel, ref double startTime) {
    try {
      using (IEN generator = new IEN(fileName, pSource, 
          new Size(width, height), decModel, (SBN)null, DefaultThumbnailSettings.Value)) {
        using (Bitmap bitmap = generator.GC(ref startTime)) {
          if (bitmap != null) {
            return BVM.I(bitmap);
          }
        }
      }

      JEN reader;
      System.Runtime.InteropServices.ComTypes.IStream stream = DefaultStream.Value;
      try {
        if (pSource != null) {
          stream = pSource.QF(0);
          reader = new JEN(stream);
        }
        else {
          reader = new JEN(fileName);
        }
        using (reader) {
          using (Bitmap bitmap = reader.Z(StringTable.Get(13)) as Bitmap) {
            if (bitmap != null) {
              return BVM.I(bitmap);
            }
          }
        }
      }
      finally {
        BKK.I(stream);
      }
    }
    catch (Exception e) {
      Trace.WriteLine(e.Message);
    }
    return null;
  }

  public EZM GetMediaInfo(string fileName, RCN fileType,
    VAN decModel) {
    
    // Returned unchanged when analysis fails or yields nothing.
    PZM result = DefaultMediaInfo.Value;
    try {
      OWM miaCore = DZM.I(fileName, fileType, decModel);
      if (miaCore != null) {
        result = new PZM(miaCore);
        // Releases the COM object at once after PZM has read it instead of waiting for
        // finalization.
        Marshal.FinalReleaseComObject(miaCore);
      }
    }
    catch (Exception e) {
      Trace.WriteLine(StringTable.Get(34) + e.Message);
      Trace.Write(e.StackTrace);
    }
    return result;
  }

  public EZM GetMediaInfo(string fileName, UIL source, RCN fileType,
    VAN decModel) {
    PZM result = DefaultMediaInfo.Value;
    try {
      OWM miaCore = DZM.I(fileName, source, fileType, decModel);
      if (miaCore != null) {
        result = new PZM(miaCore);
        Marshal.FinalReleaseComObject(miaCore);
      }
    }
    catch (Exception e) {
      Trace.WriteLine(StringTable.Get(34) + e.Message);
      Trace.Write(e.StackTrace);
    }
    return result;
  }
  #endregion
}
}
