// Missing piece of LZ4Sharp: block helpers.
using System;

namespace LZ4Sharp
{
    public static class LZ4Util
    {
        // Walks the sequences of a raw LZ4 block (token, literal length, literals, offset, match
        // length) and returns the number of bytes it decodes to. The last sequence has literals only.
        public static int DecodedLength(byte[] block)
        {
            int pos = 0;
            int length = 0;
            int b;
            while (pos < block.Length)
            {
                int token = block[pos++];
                int literals = token >> 4;
                if (literals == 15)
                {
                    do
                    {
                        b = block[pos++];
                        literals += b;
                    } while (b == 255);
                }
                length += literals;
                pos += literals;
                if (pos >= block.Length)
                {
                    break;
                }
                pos += 2;
                int match = token & 15;
                if (match == 15)
                {
                    do
                    {
                        b = block[pos++];
                        match += b;
                    } while (b == 255);
                }
                length += match + 4;
            }
            return length;
        }
    }
}
