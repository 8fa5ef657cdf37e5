// Missing piece of LZ4Sharp: the 64-bit decompressor; the same K4os-based decoding as LZ4Decompressor32.
using System;

namespace LZ4Sharp
{
    public class LZ4Decompressor64 : LZ4Decompressor32
    {
    }
}
