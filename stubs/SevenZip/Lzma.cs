// Stand-in for the 7-Zip LZMA SDK (SevenZip.Compression.LZMA Encoder/Decoder): hands the work on to SharpCompress's LzmaStream.
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
    public interface ICodeProgress
    {
    }
}

namespace SevenZip.Compression.LZMA
{
    public class Decoder
    {
        private byte[] properties;

        public void SetDecoderProperties(byte[] properties)
        {
            this.properties = properties;
        }

        // inSize is not needed (the raw stream ends by itself); an outSize of -1 decodes up to the end marker.
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            new LzmaStream(properties, inStream, -1, outSize).CopyTo(outStream);
        }
    }

    public class Encoder
    {
        public void WriteCoderProperties(Stream outStream)
        {
            byte[] properties = new LzmaStream(new LzmaEncoderProperties(false), false, Stream.Null).Properties;
            outStream.Write(properties, 0, properties.Length);
        }

        // Encodes the rest of inStream without an end marker: the caller writes the size in its header.
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(false), false, outStream))
            {
                inStream.CopyTo(lzma);
            }
        }
    }
}
