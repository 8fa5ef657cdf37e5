// Missing piece of LZ4Sharp: the block decompressor, handed to K4os.Compression.LZ4. A raw block
// carries no size, so LZ4Util.DecodedLength finds it first.
using System;
using K4os.Compression.LZ4;

namespace LZ4Sharp
{
    public class LZ4Decompressor32 : ILZ4Decompressor
    {
        public byte[] Decompress(byte[] compressed)
        {
            byte[] result = new byte[LZ4Util.DecodedLength(compressed)];
            int length = LZ4Codec.Decode(compressed, 0, compressed.Length, result, 0, result.Length);
            if (length != result.Length)
            {
                throw new Exception("LZ4 block is corrupt");
            }
            return result;
        }
    }
}
