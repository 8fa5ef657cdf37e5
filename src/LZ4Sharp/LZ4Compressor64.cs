// Missing piece of LZ4Sharp: the 64-bit compressor. K4os.Compression.LZ4 does the block coding
// on every platform, so it is LZ4Compressor32 under the name LZCompresser uses.
using System;

namespace LZ4Sharp
{
    public class LZ4Compressor64 : LZ4Compressor32
    {
    }
}
