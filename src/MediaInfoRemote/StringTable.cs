/*
 * Loads a byte table once from an embedded resource, decoded through ResourceDecoder, and returns
 * strings from it by byte offset. Each entry is a length prefix followed by that many bytes of
 * UTF-16LE text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MediaInfoRemote {
class StringTable {
  internal static readonly byte[] data;

  static StringTable() {
    if (data == null) {
      string resourceName = "V3NNZWRpYUluZm8k";

      byte[] nameBytes = Convert.FromBase64String(resourceName);
      resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

      Stream resource = Assembly
        .GetExecutingAssembly().GetManifestResourceStream(resourceName);

      data = ResourceDecoder.Decode(97, resource);
    }
  }

  internal static string Get(int offset) {
    int length = 0;
    // The prefix takes 1, 2 or 4 bytes by its top bits: 0x0A gives length 10, and 0x81 0x00 gives
    // (0x01<<8)|0x00 = 256. Results are interned.
    if ((data[offset] & 0x80) == 0) {
      length = data[offset];
      offset += 1;
    }
    else if ((data[offset] & 0x40) == 0) {
      length = (data[offset] & ~0x80) << 8;
      length |= data[offset + 1];
      offset += 2;
    }
    else {
      length = (data[offset] & ~0xC0) << 24;
      length |= data[offset + 1] << 16;
      length |= data[offset + 2] << 8;
      length |= data[offset + 3];
      offset += 4;
    }
    if (length < 1)
      return string.Empty;

    string value = Encoding.Unicode.GetString(data, offset, length);

    return string.Intern(value);
  }
}
}
