// Missing piece of LZ4Sharp: the decompressor interface (what LZCompresser calls).
using System;

namespace LZ4Sharp
{
    public interface ILZ4Decompressor
    {
        byte[] Decompress(byte[] compressed);
    }
}
