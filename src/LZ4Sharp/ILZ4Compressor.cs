// Missing piece of LZ4Sharp: the compressor interface (what LZCompresser calls).
using System;

namespace LZ4Sharp
{
    public interface ILZ4Compressor
    {
        byte[] Compress(byte[] source);
    }
}
