/*
 * Static entry points for file compression. The first four methods forward to LZCompresser's LZ4
 * routines, while the Lzma methods use the 7-Zip LZMA encoder and decoder directly. A file written
 * by CompressLzmaFile holds 5 coder property bytes, then the uncompressed length as 8 BitConverter
 * bytes, then the compressed stream. Both LZMA decompress methods read this header back in the
 * same order before decoding. Output paths are created or overwritten.
 */
using System;
using SevenZip.Compression.LZMA;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GameFrameWork;
namespace GameFrameWork
{
    public class CompressAgent
    {
        public CompressAgent()
        {
        }
        /// <summary>
        /// 压缩文件
        /// </summary>
        public static void CompressFile(string inFile, string outPath)
        {
            LZCompresser.CompressFile(inFile, outPath);
        }

        public static void Decompress(byte[] model, string outPath)
        {
            LZCompresser.DecompressFile(model, outPath);
        }

        public static void DecompressFilePath(string inFile, string outFile)
        {
            LZCompresser.DecompressFilePath(inFile, outFile);
        }

        public static byte[] DecompressForByte(byte[] model)
        {
            return LZCompresser.DecompressForByte(model);
        }


        /// <summary>
        /// 压缩文件：lzma格式
        /// </summary>
        public static void CompressLzmaFile(string inFile, string outPath)
        {
            Encoder encoder = new Encoder();
            FileStream inStream = new FileStream(inFile, FileMode.Open);

            FileStream outStream = new FileStream(outPath, FileMode.Create);
            // The header order must match the readers below: first the properties, then the
            // length.
            encoder.WriteCoderProperties(outStream);
            // BitConverter uses the machine's byte order, so this length reads back correctly only
            // on a machine with the same endianness.
            outStream.Write(BitConverter.GetBytes(inStream.Length), 0, 8);
            // A size of -1 sets no output size limit, and the null progress argument turns off
            // progress reporting.
            encoder.Code(inStream, outStream, inStream.Length, -1, null);

            outStream.Flush();
            outStream.Close();

            inStream.Close();
        }
        /// <summary>
        /// 解压文件：lzma格式
        /// </summary>
        public static void DecompressLzmaFile(byte[] model, string outPath)
        {
            Decoder decoder = new Decoder();

            MemoryStream inStream = new MemoryStream(model);
            FileStream outStream = new FileStream(outPath, FileMode.Create);

            byte[] properties = new byte[5];
            inStream.Read(properties, 0, 5);

            byte[] fileLengthBytes = new byte[8];
            inStream.Read(fileLengthBytes, 0, 8);
            // The length from the header tells the decoder how many output bytes to produce.
            long fileLength = BitConverter.ToInt64(fileLengthBytes, 0);

            decoder.SetDecoderProperties(properties);
            decoder.Code(inStream, outStream, inStream.Length, fileLength, null);

            outStream.Flush();
            outStream.Close();
            inStream.Close();
        }
        /// <summary>
        /// 读取解压文件：lzma格式
        /// </summary>
        public static void DecompressLzmaFilePath(string inFile, string outPath)
        {
            // Same header layout and decoding as DecompressLzmaFile, but it reads from a file
            // instead of a byte array.
            Decoder decoder = new Decoder();

            FileStream inStream = new FileStream(inFile, FileMode.Open);
            FileStream outStream = new FileStream(outPath, FileMode.Create);

            byte[] properties = new byte[5];
            inStream.Read(properties, 0, 5);

            byte[] fileLengthBytes = new byte[8];
            inStream.Read(fileLengthBytes, 0, 8);
            long fileLength = BitConverter.ToInt64(fileLengthBytes, 0);

            decoder.SetDecoderProperties(properties);
            decoder.Code(inStream, outStream, inStream.Length, fileLength, null);

            outStream.Flush();
            outStream.Close();
            inStream.Close();
        }
    }
}
