/*
 * Both public lookups rest on GetFolderABPath, which walks up the path's parent folders and
 * returns the first one GameVersion has a GUID name for.
 */
namespace GameFrameWork
{
	/// <summary>
	/// AB包的归属规则：在版本文件里以自身路径登记的资源单独成包；
	/// 否则资源属于版本文件里登记的、离它最近的上级文件夹的包（如 Assets/ResourcesData/LuaScript）
	/// </summary>
	public class TypeAB
	{
		/// <summary>
		/// 是否单独成包（没有登记的上级文件夹时也按单独成包处理，由调用方报告找不到）
		/// </summary>
		public static bool isOneFile(string fullPath)
		{
			// The path itself is looked up as given, without slash conversion.
			if (!string.IsNullOrEmpty(GameVersion.instance.GetGuidName(fullPath)))
			{
				return true;
			}
			return GetFolderABPath(fullPath) == null;
		}

		/// <summary>
		/// 资源所在共享包在版本文件里的路径（没有登记的上级文件夹时为所在文件夹）
		/// </summary>
		public static string GetFileABPath(string fullPath)
		{
			string folder = GetFolderABPath(fullPath);
			if (folder != null)
			{
				return folder;
			}
			// Falls back to the immediate parent folder with forward slashes; a path without a
			// slash is returned whole.
			fullPath = fullPath.Replace("\\", "/");
			int index = fullPath.LastIndexOf('/');
			return index > 0 ? fullPath.Substring(0, index) : fullPath;
		}

		/// <summary>
		/// 包内的资源名：小写的完整资源路径（加载和释放用同一个名字做缓存键）
		/// </summary>
		public static string GetFileABName(string fullPath)
		{
			return fullPath.Replace("\\", "/").ToLowerInvariant();
		}

		// 由近到远查找版本文件里登记过的上级文件夹
		private static string GetFolderABPath(string fullPath)
		{
			string folder = fullPath.Replace("\\", "/");
			int index = folder.LastIndexOf('/');
			// For Assets/A/B/c.png it checks Assets/A/B, Assets/A, then Assets, and stops when no
			// slash is left.
			while (index > 0)
			{
				folder = folder.Substring(0, index);
				if (!string.IsNullOrEmpty(GameVersion.instance.GetGuidName(folder)))
				{
					return folder;
				}
				index = folder.LastIndexOf('/');
			}
			return null;
		}
	}
}
