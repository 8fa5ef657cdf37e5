/*
 * Wraps LZ4Sharp's 64-bit compressor and decompressor to turn whole files or byte arrays into LZ4
 * data and back. It also provides BinaryFormatter helpers that convert objects to and from bytes.
 * Each method handles its full content in memory in one call. It creates a new codec per call, so
 * no state carries over between calls.
 */
using System.IO;
using LZ4Sharp;
using System.Runtime.Serialization.Formatters.Binary;


namespace GameFrameWork
{
    public class LZCompresser
    {
        public LZCompresser()
        {
        }


        /// <summary>
        /// Same as CompressFile, but returns the compressed bytes instead of writing them to disk.
        /// </summary>
        public static byte[] GetCompressData(string inFile)
        {
            LZ4Compressor64 compressor = new LZ4Compressor64();
            byte[] arr = File.ReadAllBytes(inFile);
            byte[] compressed = compressor.Compress(arr);
            return compressed;
        }
        /// <summary>
        /// 压缩文件: LZ4 压缩 格式
        /// </summary>
        public static void CompressFile(string inFile, string outFile)
        {
            LZ4Compressor64 compressor = new LZ4Compressor64();
            byte[] arr = File.ReadAllBytes(inFile);
            byte[] compressed = compressor.Compress(arr);
            // Replaces outFile if it already exists.
            File.WriteAllBytes(outFile, compressed);
        }

        public static void DecompressFile(byte[] model, string outFile)
        {
            LZ4Decompressor64 uc = new LZ4Decompressor64();
            byte[] restored = uc.Decompress(model);
            File.WriteAllBytes(outFile, restored);
        }

        public static byte[] DecompressForByte(byte[] model)
        {
            LZ4Decompressor64 uc = new LZ4Decompressor64();
            byte[] restored = uc.Decompress(model);
            return restored;
        }

        /// <summary>
        /// Reads the whole compressed file into memory before decompressing.
        /// </summary>
        public static void DecompressFilePath(string inFile, string outFile)
        {
            LZ4Decompressor64 uc = new LZ4Decompressor64();
            byte[] arr = File.ReadAllBytes(inFile);
            byte[] restored = uc.Decompress(arr);
            File.WriteAllBytes(outFile, restored);
        }

        #region 序列化反序列化字节数组

        /// <summary>
        /// The object graph must be serializable by BinaryFormatter. BytesToObject can rebuild it
        /// only where the same types are available.
        /// </summary>
        public static byte[] ObjectToBytes(object obj)
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, obj);
            byte[] bytes = ms.ToArray();
            return bytes;
        }

        public static object BytesToObject(byte[] Bytes)
        {
            MemoryStream ms = new MemoryStream(Bytes);
            BinaryFormatter formatter = new BinaryFormatter();
            object obj = formatter.Deserialize(ms);
            return obj;
        }
        #endregion
    }
}
