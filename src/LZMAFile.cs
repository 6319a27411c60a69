/*
 * Compresses and decompresses with LZMA, using a small header: the encoder's 5 property bytes,
 * then the 8-byte uncompressed length from BitConverter, then the compressed data. The compress
 * methods write this header and the extract methods read it back in the same order before
 * decoding. The output is written either to a file or to a rewound MemoryStream.
 */
using System.IO;

using LZMA = SevenZip.Compression.LZMA;

/// <summary>
/// 简单使用方法 压缩
/// </summary>
public class LZMAFile
{
  public static void compress(string ipFileName, string opFileName)
  {
    FileStream tempOpenStream = new FileStream(ipFileName, FileMode.Open);
    // Create truncates, so a shorter output leaves no old trailing bytes in the file.
    FileStream tempOutputStream = new FileStream(opFileName, FileMode.Create);

    LZMA.Encoder encoder = new LZMA.Encoder();
    encoder.WriteCoderProperties(tempOutputStream);
    // The stored length is what extract later reads back as the decoder's expected output size.
    tempOutputStream.Write(System.BitConverter.GetBytes(tempOpenStream.Length), 0, 8);

    // An output size of -1 lets the encoder choose its own compressed length.
    encoder.Code(tempOpenStream, tempOutputStream, tempOpenStream.Length, -1, null);

    tempOutputStream.Flush();
    tempOutputStream.Close();

    tempOpenStream.Close();
  }

  /// <summary>
  /// 简单使用方法 解压
  /// </summary>
  public static void extract(string ipFileName, string opFileName)
  {
    using FileStream tempOpenStream = new FileStream(ipFileName, FileMode.Open);
    using FileStream tempOutputStream = new FileStream(opFileName, FileMode.Create);

    LZMA.Decoder decoder = new LZMA.Decoder();
    byte[] properties = new byte[5];
    // These are the 5 property bytes written first by WriteCoderProperties.
    tempOpenStream.Read(properties, 0, properties.Length);
    decoder.SetDecoderProperties(properties);

    byte[] writeCache = new byte[8];
    tempOpenStream.Read(writeCache, 0, 8);
    // The next 8 bytes hold the original length, which tells the decoder how many bytes to
    // produce.
    long outSize = System.BitConverter.ToInt64(writeCache, 0);

    decoder.Code(tempOpenStream, tempOutputStream, tempOpenStream.Length, outSize, null);
    //解压数据。 tempOpenStream为压缩文件流，tempOutputStream为待解压文件流

    tempOutputStream.Flush();
    tempOutputStream.Close();
    tempOpenStream.Close();
  }

  /// <summary>
  /// Reads from the stream's current position for its full Length, so callers rewind it first.
  /// </summary>
  public static void compress(Stream inputStream, string opFileName)
  {
    FileStream tempOutputStream = new FileStream(opFileName, FileMode.Create);

    LZMA.Encoder encoder = new LZMA.Encoder();
    encoder.WriteCoderProperties(tempOutputStream);
    tempOutputStream.Write(System.BitConverter.GetBytes(inputStream.Length), 0, 8);

    encoder.Code(inputStream, tempOutputStream, inputStream.Length, -1, null);

    tempOutputStream.Flush();
    tempOutputStream.Close();

    // The caller's stream is closed here, so it cannot be reused afterward.
    inputStream.Close();
  }

  /// <summary>
  /// 简单使用方法 解压
  /// </summary>
  public static Stream extract(string ipFileName)
  {
    using FileStream tempOpenStream = new FileStream(ipFileName, FileMode.Open);
    // The returned MemoryStream stays open and belongs to the caller.
    MemoryStream tempOutputStream = new MemoryStream();

    LZMA.Decoder decoder = new LZMA.Decoder();
    byte[] properties = new byte[5];
    tempOpenStream.Read(properties, 0, properties.Length);
    decoder.SetDecoderProperties(properties);

    byte[] writeCache = new byte[8];
    tempOpenStream.Read(writeCache, 0, 8);
    long outSize = System.BitConverter.ToInt64(writeCache, 0);

    decoder.Code(tempOpenStream, tempOutputStream, tempOpenStream.Length, outSize, null);
    //解压数据。 tempOpenStream为压缩文件流，tempOutputStream为待解压文件流

    tempOutputStream.Flush();
    // The stream is rewound so the caller reads the decompressed data from the start.
    tempOutputStream.Seek(0, SeekOrigin.Begin);
    tempOpenStream.Close();

    return tempOutputStream;
  }
}
