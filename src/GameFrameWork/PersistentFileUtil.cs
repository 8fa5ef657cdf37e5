/*
 * Reads and writes files below Application.persistentDataPath. InitPersistentPath stores that root
 * and creates the AB, ABAsset and CSDll folders under it. Every other method joins the root, a
 * slash and the given relative path, so InitPersistentPath must run first. Write and delete
 * failures are logged or dropped instead of thrown, while the read and exists methods let
 * exceptions through.
 */
using System;
using System.IO;
using UnityEngine;

namespace GameFrameWork
{
    /// <summary>
    /// 可读写目录工具
    /// </summary>
    public class PersistentFileUtil
    {

        /// <summary>
        /// 磁盘目录路径
        /// </summary>
        public static string PERSISTENT_ASSETS_PATH;

        private static string COMPRESS_PATH = PersistentFileUtil.PERSISTENT_ASSETS_PATH + "/" + PathData.URL_COMPRESS_ASSET;

        private static string UN_COMPRESS_PATH = PersistentFileUtil.PERSISTENT_ASSETS_PATH + "/" + PathData.URL_UNCOMPRESS_ASSET;

        public PersistentFileUtil()
        {
        }

        /// <summary>
        /// 初始化路径
        /// </summary>
        public static void InitPersistentPath()
        {
            PERSISTENT_ASSETS_PATH = Application.persistentDataPath;
            //缓存资源目录
            InitDirectory();
        }

        /// <summary>
        /// 初始化文件夹
        /// </summary>
        public static void InitDirectory()
        {
            // The Directory.Exists checks mean that calling this again changes nothing, and
            // CreateDirectory also makes any missing parent folders.
            string cPath = PERSISTENT_ASSETS_PATH + "/" + PathData.URL_COMPRESS_ASSET;
            if (!Directory.Exists(cPath))
            {
                Directory.CreateDirectory(cPath);
            }
            string ucPath = PERSISTENT_ASSETS_PATH + "/" + PathData.URL_UNCOMPRESS_ASSET;
            if (!Directory.Exists(ucPath))
            {
                Directory.CreateDirectory(ucPath);
            }

            string csDllPath = PERSISTENT_ASSETS_PATH + "/" + PathData.URL_CSDLL_ASSET;
            if (!Directory.Exists(csDllPath))
            {
                Directory.CreateDirectory(csDllPath);
            }
        }

        /// <summary>
        /// 获取可读写文件路径
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public static string GetPersistentFilePath(string filePath)
        {
            string path = PERSISTENT_ASSETS_PATH + "/" + filePath;
            return path;
        }

        /// <summary>
        /// 是否存在可读写目录文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool IsExistFile(string filePath)
        {
            string path = PERSISTENT_ASSETS_PATH + "/" + filePath;
            return File.Exists(path);
        }

        /// <summary>
        /// 删除可读写目录文件
        /// </summary>
        /// <param name="filePath"></param>
        public static void DeleteFile(string filePath)
        {
            try
            {
                string path = PERSISTENT_ASSETS_PATH + "/" + filePath;
                // A directory is deleted with everything in it; a path that is neither a directory
                // nor a file is ignored, and any exception is only logged.
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                else
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("可读写目录删除文件异常：" + e.Message);
                Debug.Log(e.StackTrace);
            }
        }

        /// <summary>
        /// 读取可读写文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string ReadFile(string filePath)
        {
            string path = PERSISTENT_ASSETS_PATH + "/" + filePath;
            byte[] bytes = File.ReadAllBytes(path);
            // A leading UTF-8 byte-order mark is dropped so it does not show up as a character at
            // the start of the text.
            bytes = CleanUTF8Bom(bytes);
            string content = System.Text.Encoding.UTF8.GetString(bytes);
            return content;
        }
        public static byte[] ReadFileByte(string filePath)
        {
            string path = PERSISTENT_ASSETS_PATH + "/" + filePath;
            // Returns the raw bytes without removing a byte-order mark.
            return File.ReadAllBytes(path);
        }

		
		public static void WriteFileStream(string filePath,byte[] bytes,int startIndex,int len)
		{
			string path = PERSISTENT_ASSETS_PATH + "/" + filePath;
			try
			{
				// FileMode.Append creates the file if needed and adds to the end of an existing
				// one, but the folder must already exist; MulDecompressUtil writes each unpacked
				// bundle through this method.
				using (FileStream fs = new FileStream(path, FileMode.Append))
				{
					fs.Write(bytes, startIndex, len);
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("WriteFileStream error: " + e.Message);
			}
		}
        /// <summary>
        /// 写可读写目录
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileData"></param>
        public static void WriteFile(string filePath, byte[] fileData)
        {
            try
            {
                string path = PERSISTENT_ASSETS_PATH + "/" + filePath;
                string dirPath = Path.GetDirectoryName(path);
                // Missing parent folders are created, and an existing file is overwritten.
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
                File.WriteAllBytes(path, fileData);
            }
            catch (Exception e)
            {
                Debug.LogWarning("writeFile error: " + e.Message);
            }
        }

        public static void WriteFile(string path, string fileData)
        {
            try
            {
                path = PERSISTENT_ASSETS_PATH + "/" + path;
                // No folders are created and failures are dropped silently; Encoding.UTF8 writes a
                // byte-order mark, which ReadFile strips again.
                File.WriteAllText(path, fileData, System.Text.Encoding.UTF8);
            }
            catch(System.Exception)
            {
            }
        }


        public static byte[] CleanUTF8Bom(byte[] bytes)
        {
            // Returns the same array when there is no mark, and otherwise a copy three bytes
            // shorter: EF BB BF 41 42 becomes 41 42. An array of exactly three bytes is returned
            // as is, even if it is a mark.
            if (bytes.Length <=3)
            {
                return bytes;
            }

            if (bytes[0] != 0xef || bytes[1] != 0xbb || bytes[2] != 0xbf)
            {
                return bytes;
            }
            var temp = bytes;
            bytes = new byte[bytes.Length - 3];
            Array.Copy(temp, 3, bytes, 0, bytes.Length);


            return bytes;
        }

    }

}
