using System;
using System.Diagnostics.CodeAnalysis;

namespace LZ4Sharp
{
    public partial class LZ4Compressor32 : ILZ4Compressor
    {
        private const int COMPRESSIONLEVEL = 12;
        private const int NOTCOMPRESSIBLE_CONFIRMATION = 6;
        /// <summary>
        /// The hash table has 2^12 = 4096 entries.
        /// </summary>
        private const int HASH_LOG = COMPRESSIONLEVEL;
        private const int MAXD_LOG = 16;
        /// <summary>
        /// A match can point back at most 65535 bytes.
        /// </summary>
        private const int MAX_DISTANCE = (1 << MAXD_LOG) - 1;
        private const int MINMATCH = 4;
        private const int MFLIMIT = 12;
        private const int MINLENGTH = MFLIMIT + 1;
        /// <summary>
        /// Inputs shorter than 65536 + 11 = 65547 bytes take the Compress64K path.
        /// </summary>
        private const uint LZ4_64KLIMIT = (1 << 16) + (MFLIMIT - 1);
        private const int HASHLOG64K = HASH_LOG + 1;
        private const int HASHTABLESIZE = 1 << HASH_LOG;
        private const int HASH_MASK = HASHTABLESIZE - 1;
        private const int LASTLITERALS = 5;
        private const int SKIPSTRENGTH = 6;
        private const int SIZE_OF_LONG_TIMES_TWO_SHIFT = 4;
        private const int STEPSIZE = 4;

        private static byte[] DeBruijnBytePos = new byte[] { 0, 0, 3, 0, 3, 1, 3, 0, 3, 2, 2, 1, 3, 2, 0, 1, 3, 3, 1, 2, 2, 2, 2, 0, 3, 1, 2, 0, 1, 0, 1, 1 };

        #region Hash Tables

        private byte[] m_HashTable;

        public LZ4Compressor32()
        {
            // 4096 entries times the pointer size gives 16384 bytes on 32-bit and 32768 on 64-bit.
            // The size must be a multiple of 16 because Clear zeroes 16 bytes per step.
            m_HashTable = new byte[HASHTABLESIZE * IntPtr.Size];
            if (m_HashTable.Length % MAXD_LOG != 0)
            {
                throw new Exception("Hash table size must be divisible by 16");
            }
        }

        #endregion

        public byte[] Compress(byte[] source)
        {
            // The scratch buffer is sized for the worst case, and the result is then trimmed. For
            // example, 1000 input bytes get a buffer of 1000 + 3 + 16 = 1019.
            int maxCompressedLength = CalculateMaxCompressedLength(source.Length);
            byte[] buf = new byte[maxCompressedLength];
            int compressedLength = Compress(source, buf);
            byte[] compressed = new byte[compressedLength];
            Buffer.BlockCopy(buf, 0, compressed, 0, compressedLength);
            return compressed;
        }

        public int CalculateMaxCompressedLength(int uncompressedLength)
        {
            // This is an over-estimate.  The actual maximum could be as little as uncompressedLength+1.  
            // I have not been able to pin down a tighter over-estimate which has no overhead scenarios.
            // At worst when the data is not compressible:
            // Assume there are only literals in the output buffer.
            // Assume there are sequences of literals (a s.n.a. chunk) maximally sized (currently 18-bytes)
            // Each sequence supports 255 literals per length-byte plus 3-bytes overhead
            // Trailing bytes in the input source will always be uncompressed.
            // The worst case number of extra bytes caused by the length overhead bytes is uncompressedLength / 255.
            // The worst case number of extra bytes caused by the sequences prepending each literal chunk is:
            // 3 + (uncompressedLength - chunk)/255
            // When MAXD_LOG = 16 then chunk = 18.  
            // Integer rounding caused by truncation should be provided for already by MAXD_LOG.

            return uncompressedLength + (uncompressedLength / 255) + MAXD_LOG;
        }

        public int Compress(byte[] source, byte[] dest)
        {
            unsafe
            {
                // Pinning keeps the garbage collector from moving the arrays while raw pointers
                // into them are in use.
                fixed (byte* src = source)
                    fixed (byte* dst = dest)
                    {
                        return source.Length < LZ4_64KLIMIT ? Compress64K(src, dst, source.Length, dest.Length) : Compress(src, dst, source.Length, dest.Length);
                    }
            }
        }

        public int Compress(byte[] source, Int32 srcOffset, Int32 count, byte[] dest, Int32 dstOffset)
        {
            unsafe
            {
                // srcOffset and dstOffset must index existing elements, otherwise taking the
                // element address throws.
                fixed (byte* src = &source[srcOffset])
                {
                    fixed (byte* dst = &dest[dstOffset])
                    {
                        return source.Length < LZ4_64KLIMIT ? Compress64K(src, dst, count, dest.Length - dstOffset) : Compress(src, dst, count, dest.Length - dstOffset);
                    }
                }
            }
        }

        private static unsafe void Clear(byte* ptr, int count)
        {
            ulong* ptr64 = (ulong*)ptr;
            // Each pass writes two 8-byte zeros, 16 bytes. Any remainder below 16 is left
            // untouched, so a count of 40 clears only 32.
            for (int c = count >> 4; c > 0; c--)
            {
                *ptr64++ = 0;
                *ptr64++ = 0;
            }
        }
    }
}
