namespace MediaInfoRemote {
/// <summary>
/// Direct cast to QTM; throws InvalidCastException if the object does not implement it.
/// </summary>
internal sealed class RemoteMediaInfoCast {
  internal static QTM Convert (object value) {
    return (QTM)value;
  }
}
}
