using Syromex.COM;
using Syromex.Multimedia;
using Syromex.Multimedia.Interfaces;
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
public class RemoteMediaInfo : ComObject, IRemoteMediaInfo {
  #region Constructors and Destructor

  /// <summary>
  /// Binds this instance to ComRegistrationConnectionType.Thread through the inherited member
  /// connectionType.
  /// </summary>
  public RemoteMediaInfo () {
    connectionType = ComRegistrationConnectionType.Thread;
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
    return ComObject.RegisterClassFactoryByType(type, 
      RegistrationConnectionType.SingleUse);
  }
  
  private Bitmap CreateThumbnail(string fileName, int width, int height, 
    DEC_MODEL decModel, ref double startTime) {
    using (VideoThumbnail generator = 
        new VideoThumbnail(fileName, new Size(width, height), decModel)) {
      return generator.FindThumbnail(ref startTime);
    }
  }
  
  #region IRemoteMediaInfo Interface

  /// <summary>
  /// Tries the thumbnail generator first, then the file's embedded picture read through
  /// WMMetaDataReader; any failure is traced and gives null.
  /// </summary>
  public IMarshalBitmapData GetThumbnail(string fileName, int width, int height,
    DEC_MODEL decModel, ref double startTime) {
    try {
      Bitmap bitmap = CreateThumbnail(fileName, width, height, decModel, ref startTime);
      if (bitmap != null) {
        // MarshalBitmapData.FromBitmap must copy what it needs, because the bitmap is disposed when
        // this block ends.
        using (bitmap) {
          return MarshalBitmapData.FromBitmap(bitmap);
        }
      }
      using (WMMetaDataReader reader = new WMMetaDataReader(fileName)) {
        bitmap = reader.GetImageBinaryFieldName(StringTable.Get(13)) as Bitmap;
      }
      if (bitmap != null) {
        using (bitmap) {
          return MarshalBitmapData.FromBitmap(bitmap);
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
  /// stream taken from it is always passed to COMHelper.DisposeComObject afterwards.
  /// </summary>
  public IMarshalBitmapData GetThumbnail(string fileName, IComFileProvider pSource,
    int width, int height, DEC_MODEL decModel, ref double startTime) {
    try {
      using (VideoThumbnail generator = new VideoThumbnail(fileName, pSource, 
          new Size(width, height), decModel, null, DefaultThumbnailSettings.Value)) {
        using (Bitmap bitmap = generator.FindThumbnail(ref startTime)) {
          if (bitmap != null) {
            return MarshalBitmapData.FromBitmap(bitmap);
          }
        }
      }

      WMMetaDataReader reader;
      System.Runtime.InteropServices.ComTypes.IStream stream = DefaultStream.Value;
      try {
        if (pSource != null) {
          stream = pSource.OpenRead(0);
          reader = new WMMetaDataReader(stream);
        }
        else {
          reader = new WMMetaDataReader(fileName);
        }
        using (reader) {
          using (Bitmap bitmap = reader.GetImageBinaryFieldName(StringTable.Get(13)) as Bitmap) {
            if (bitmap != null) {
              return MarshalBitmapData.FromBitmap(bitmap);
            }
          }
        }
      }
      finally {
        COMHelper.DisposeComObject(stream);
      }
    }
    catch (Exception e) {
      Trace.WriteLine(e.Message);
    }
    return null;
  }

  public IMediaFileInfo GetMediaInfo(string fileName, FILE_TYPE fileType,
    DEC_MODEL decModel) {
    
    // Returned unchanged when analysis fails or yields nothing.
    MediaFileInfo result = DefaultMediaInfo.Value;
    try {
      IMediaInfo miaCore = MediaDecodeManager.GetMediaInfo(fileName, fileType, decModel);
      if (miaCore != null) {
        result = new MediaFileInfo(miaCore);
        // Releases the COM object at once after MediaFileInfo has read it instead of waiting for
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

  public IMediaFileInfo GetMediaInfo(string fileName, IComFileProvider source, FILE_TYPE fileType,
    DEC_MODEL decModel) {
    MediaFileInfo result = DefaultMediaInfo.Value;
    try {
      IMediaInfo miaCore = MediaDecodeManager.GetMediaInfo(fileName, source, fileType, decModel);
      if (miaCore != null) {
        result = new MediaFileInfo(miaCore);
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
