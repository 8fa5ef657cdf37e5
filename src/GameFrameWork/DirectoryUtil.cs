/*
 * Deletes whatever is at the path: a folder with everything inside it, or a single file; a missing
 * path is ignored.
 */
using System.IO;

namespace GameFrameWork
{
	public class DirectoryUtil
	{
		/// <summary>
		/// 删除文件，或整个文件夹（含子文件夹）
		/// </summary>
		public static void DeleteFileOrFolder(string path)
		{
			if (Directory.Exists(path))
			{
				Directory.Delete(path, true);
			}
			else if (File.Exists(path))
			{
				File.Delete(path);
			}
		}
	}
}
