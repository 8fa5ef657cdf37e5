// Missing half of LZ4Sharp's partial LZ4Compressor32: the pointer-based block coders it calls,
// handed to K4os.Compression.LZ4 (the same raw LZ4 block format, no header).
using System;
using K4os.Compression.LZ4;

namespace LZ4Sharp
{
    public partial class LZ4Compressor32
    {
        // Returns the compressed length, or 0 when dest is too small.
        private unsafe int Compress(byte* source, byte* dest, int isize, int maxOutput)
        {
            int length = LZ4Codec.Encode(source, isize, dest, maxOutput, LZ4Level.L00_FAST);
            return length < 0 ? 0 : length;
        }

        private unsafe int Compress64K(byte* source, byte* dest, int isize, int maxOutput)
        {
            return Compress(source, dest, isize, maxOutput);
        }
    }
}
