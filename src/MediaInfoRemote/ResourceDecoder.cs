/*
 * Turns a resource stream into a byte array according to a flag byte at its start: the data is
 * optionally DES-decrypted, then optionally inflated with Deflate. StringTable calls Decode, which
 * runs DecodeCore under syncRoot because the two static MemoryStream buffers are shared by every
 * call. If taking the lock throws HostProtectionException, it decodes without the lock.
 */
#pragma warning disable 1591

using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;

namespace MediaInfoRemote {

class ResourceDecoder {
#pragma warning restore

  static readonly object syncRoot;
  static readonly int decryptCapacity;
  static readonly int inflateCapacity;
  static readonly MemoryStream decryptBuffer;
  static readonly MemoryStream inflateBuffer;
  static readonly byte reserved;

  static ResourceDecoder () {
    decryptBuffer = A.MemoryStreamField.Value;
    inflateBuffer = A.MemoryStreamField.Value;
    decryptCapacity = int.MaxValue;
    inflateCapacity = int.MinValue;
    // Both buffers live for the whole process and are rewound, not recreated, on each decode.
    decryptBuffer = new MemoryStream(0);
    inflateBuffer = new MemoryStream(0);
    syncRoot = new object();
  }

  private static string GetAssemblyName(Assembly assembly) {
    String s = assembly.FullName;
    int i = s.IndexOf(',');
    if (i >= 0) {
      s = s.Substring(0, i);
    }
    return s;
  }

  private static byte[] GetPublicKeyToken(Assembly assembly) {
    try {
      string s = assembly.FullName;
      int i = s.IndexOf("PublicKeyToken=");
      if (i < 0) {
        i = s.IndexOf("publickeytoken=");
      }
      if (i < 0) {
        return A.BufferField.Value;
      }

      // 15 is the length of the "PublicKeyToken=" label, so i now points at the token text; an 'n'
      // there starts "null".
      i += 15;
      if ((s[i] == 'n') || (s[i] == 'N')) {
        return A.BufferField.Value;
      }

      // Reads 16 hex digits; BitConverter gives little-endian bytes, and reversing restores
      // written order, so "0011223344556677" becomes 00 11 22 33 44 55 66 77.
      string token = s.Substring(i, 16);
      long token_val = Int64.Parse(token, System.Globalization.NumberStyles.HexNumber);
      byte[] token_bytes = BitConverter.GetBytes(token_val);
      Array.Reverse(token_bytes);
      return token_bytes;
    }
    catch {
    }
    // Any parse failure, such as fewer than 16 characters after the label, ends here with null.
    return null;
  }

  internal static byte[] DecodeLocked(Stream input) {
    byte[] result;
    lock (syncRoot) {
      result = DecodeCore(97, input);
    }
    return result;
  }
  
  /// <summary>
  /// The key argument is not forwarded; both paths pass 97.
  /// </summary>
  internal static byte[] Decode(Int64 key, Stream input) {
    try {
      return DecodeLocked(input);
    }
    catch (HostProtectionException) {
      return DecodeCore(97, input);
    }
  }

  internal static byte[] DecodeCore(Int64 key, Stream input) {
    Stream s = input;

    MemoryStream ms = A.MemoryStreamField.Value;
    // The first byte is stored inverted. 0xF5 becomes 0x0A after ~, setting 0x02 (decrypt) and
    // 0x08 (inflate). At end of stream ReadByte gives -1, which turns into no flags.
    ushort flags = (ushort)input.ReadByte();
    flags = (ushort)~flags;
    int i;
    // Skips the other three bytes of the four-byte header.
    for (i = 1; i < 4; i++) {
      int b = input.ReadByte();
    }

    if ((flags & 0x02) != 0) {
      DESCryptoServiceProvider des = new DESCryptoServiceProvider();
      byte[] iv = ByteArrayFactory.Create(8);
      // After the header, the layout is an 8-byte IV and then an 8-byte key.
      int ivRead = input.Read(iv, 0, 8);
      des.IV = iv;

      byte[] keyBytes = ByteArrayFactory.Create(8);
      int keyRead = input.Read(keyBytes, 0, 8);
      bool is_nulls = true;
      foreach (byte b in keyBytes)
      {
        if (b != 0)
        {
          is_nulls = false;
          break;
        }
      }
      // An all-zero key is replaced with the executing assembly's public key token.
      if (is_nulls) {
        keyBytes = GetPublicKeyToken(Assembly.GetExecutingAssembly());
      }
      des.Key = keyBytes;

      if (decryptBuffer == null) {
        if (decryptCapacity == int.MaxValue) {
          decryptBuffer.Capacity = (int)input.Length;
        }
        else {
          decryptBuffer.Capacity = decryptCapacity;
        }
      }
      decryptBuffer.Position = 0;
      
      ICryptoTransform xform = des.CreateDecryptor();
      int iSize = xform.InputBlockSize;
      byte[] outputBlock = ByteArrayFactory.Create(xform.OutputBlockSize);
      byte[] inputBlock = ByteArrayFactory.Create(xform.InputBlockSize);
      int j = (int)input.Position;
      // Every block but the last goes through TransformBlock. With position 20 and length 44,
      // blocks at 20 and 28 are done here and the last 8 bytes go to TransformFinalBlock.
      for (; j + iSize < input.Length; j += iSize) {
        int blockRead = input.Read(inputBlock, 0, iSize);
        // The decryptor may return fewer bytes than a block, so only the written count is copied.
        int written = xform.TransformBlock(inputBlock, 0, 
          iSize, outputBlock, 0);
        decryptBuffer.Write(outputBlock, 0, written);
      }
      int finalRead = input.Read(inputBlock, 0,
        (int)(input.Length - j));
      // The final call also strips the padding, so the total output can be shorter than the
      // ciphertext.
      byte[] finalBytes = xform.TransformFinalBlock(inputBlock, 0, 
        (int)(input.Length - j));
      decryptBuffer.Write(finalBytes, 0, 
        (int)finalBytes.Length);
      // Rewinds the decrypted data so the inflate step reads it from the start; ms points to it in
      // case no inflation follows.
      s = decryptBuffer;
      s.Position = 0;
      ms = decryptBuffer;
    }
    if ((flags & 0x08) != 0) {
      try {
        if (inflateBuffer == null) {
          if (inflateCapacity == int.MinValue) {
            inflateBuffer.Capacity = (int)s.Length * 2;
          }
          else {
            inflateBuffer.Capacity = inflateCapacity;
          }
        }
        inflateBuffer.Position = 0;
        DeflateStream zs = 
          new DeflateStream(s, 
            CompressionMode.Decompress);
        // The loop stops on the first read shorter than chunkSize, taking that as the end of the
        // data.
        int chunkSize = 1000;
        byte[] buffer = ByteArrayFactory.Create(chunkSize);
        int read;
        do {
          read = zs.Read(buffer, 0, chunkSize);
          if (read > 0) {
            inflateBuffer.Write(buffer, 0, read);
          }
        } while (read >= chunkSize);
        // Any exception inside the inflate step is swallowed and leaves ms as it was before this
        // block.
        ms = inflateBuffer;
      }
      catch (Exception) {
      }
    }
    if (ms != null) {
      return ms.ToArray();
    }

    // Reached only when ms is null: the rest of the input after the header is returned as is.
    byte[] plain = new byte[input.Length - input.Position];
    int plainRead = input.Read(plain, 0, 
      plain.Length);
    return plain;
  }
}
}
