using System;

namespace LZ4Sharp
{
    public static class LZ4DecompressorFactory
    {
        /// <summary>
        /// Creates a new LZ4 decompressor instance that is desgined around <see cref="System.IntPtr.Size"/>.
        /// That means it chooses the correct instance at runtime.
        /// </summary>
        /// <returns>A new 32Bit or 64Bit LZ4 decompressor instance</returns>
        public static ILZ4Decompressor CreateNew()
        {
            // IntPtr.Size is 4 in a 32-bit process. Any other size gets the 64-bit decompressor.
            if (IntPtr.Size == 4)
            {
                return new LZ4Decompressor32();
            }
            else
            {
                return new LZ4Decompressor64();
            }
        }
    }
}
