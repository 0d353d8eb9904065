/*
 * Casts an object to Bitmap with as, so any non-Bitmap gives null.
 */
using System.Drawing;

#pragma warning disable 1591

namespace MediaInfoRemote {
internal sealed class BitmapCast {
  internal static Bitmap Convert(object value) {
    return value as Bitmap;
  }
}
}
