/*
 * CopyFile sets the source's progress to 0 and queues DoCopy on the thread pool. DoCopy copies in
 * 1 MB chunks, updating the synchronized progress map keyed by source name, then posts one result
 * JSON to the synchronized queue for the main thread. Two copies of the same source share one
 * progress entry.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;

namespace GameFrameWork
{
	/// <summary>
	/// 把安装包内（StreamingAssets）的文件拷贝到指定路径。拷贝在线程池里分块进行，
	/// 结束后把结果JSON（fileName、targetFileName、errorMessage、errorStack）放进queue，由主线程读取
	/// </summary>
	public class StreamingAssetsCopyUtil
	{
		public static Queue queue = Queue.Synchronized(new Queue());

		// 文件名 -> 拷贝进度（0~1）
		private static Hashtable _progressMap = Hashtable.Synchronized(new Hashtable());

		public static void CopyFile(string fileName, string targetFileName)
		{
			_progressMap[fileName] = 0f;
			ThreadPool.QueueUserWorkItem(DoCopy, new string[] { fileName, targetFileName });
		}

		public static float GetCopyFileProgress(string fileName)
		{
			// Unknown names read as 0.
			object progress = _progressMap[fileName];
			return progress != null ? (float)progress : 0f;
		}

		/// <summary>
		/// 安装包内文件的本地路径（与ResVO.realPath同一个StreamingAssets根目录）
		/// </summary>
		internal static string GetStreamingFilePath(string fileName)
		{
			string path = StreamingFileUtil.GetWWWStreamFilePath(fileName);
			if (path.StartsWith("file://"))
			{
				path = new Uri(path).LocalPath;
			}
			return path;
		}

		private static void DoCopy(object state)
		{
			string[] files = state as string[];
			string errorMessage = string.Empty;
			string errorStack = string.Empty;
			try
			{
				// Creates the target's folder first; FileMode.Create then replaces any existing
				// file.
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(files[1])));
				using (FileStream input = new FileStream(GetStreamingFilePath(files[0]), FileMode.Open, FileAccess.Read))
				using (FileStream output = new FileStream(files[1], FileMode.Create))
				{
					byte[] buffer = new byte[1024 * 1024];
					// At least 1 so an empty file avoids 0/0; a 3 MB file reads 1/3 after the
					// first chunk.
					float total = Math.Max(input.Length, 1);
					int readSize;
					while ((readSize = input.Read(buffer, 0, buffer.Length)) > 0)
					{
						output.Write(buffer, 0, readSize);
						_progressMap[files[0]] = output.Length / total;
					}
				}
			}
			catch (Exception e)
			{
				errorMessage = e.Message;
				errorStack = e.StackTrace ?? string.Empty;
				// 拷贝失败也留下目标文件，调用方按长度比对后重试
				try
				{
					if (!File.Exists(files[1]))
					{
						File.Create(files[1]).Close();
					}
				}
				catch (Exception)
				{
				}
			}
			// Set to 1 on failure too, so progress alone does not mean success; an empty
			// errorMessage does.
			_progressMap[files[0]] = 1f;
			JSONClass json = new JSONClass();
			json["fileName"] = files[0];
			json["targetFileName"] = files[1];
			json["errorMessage"] = errorMessage;
			json["errorStack"] = errorStack;
			queue.Enqueue(json.ToString());
		}
	}
}
