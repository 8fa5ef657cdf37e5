/*
 * Answers the Android bridge calls from the local machine through one lazily created instance:
 * free space on the persistent folder's drive, the UI culture's language, and the total size of
 * all files under that folder, while both vibrate calls do nothing.
 */
using System.Globalization;
using System.IO;
using UnityEngine;

namespace GameFrameWork
{
	/// <summary>
	/// 安卓框架桥接。没有安卓设备时按本机回答：持久化目录所在磁盘的剩余空间、系统语言；震动不做任何事
	/// </summary>
	public class AndroidFrameWorkManager
	{
		public delegate void GetPkgSizeDelegate(long value);

		private static AndroidFrameWorkManager _instance;

		public static AndroidFrameWorkManager instance
		{
			get
			{
				// Init runs on each read, so instance is never null even when nobody called Init
				// first.
				Init();
				return _instance;
			}
		}

		public static void Init()
		{
			if (_instance == null)
			{
				_instance = new AndroidFrameWorkManager();
			}
		}

		//震动
		public void Vibrate(long milliseconds)
		{
		}

		//自定义震动
		public void Vibrate(long[] patternArr, int repeat)
		{
		}

		/// <summary>
		/// 剩余磁盘空间（字节）
		/// </summary>
		public long getSDAvailableSize()
		{
			return new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace;
		}

		/// <summary>
		/// 2位语言标记，系统没有设置语言时为 en
		/// </summary>
		public string getLanguage()
		{
			CultureInfo culture = CultureInfo.CurrentUICulture;
			// The invariant culture's two-letter name is "iv", which is not a language, so it is
			// mapped to "en".
			if (culture.Equals(CultureInfo.InvariantCulture))
			{
				return "en";
			}
			return culture.TwoLetterISOLanguageName;
		}

		/// <summary>
		/// 应用包的大小：持久化目录里所有文件的字节数
		/// </summary>
		public void getPkgSize(GetPkgSizeDelegate pkgDelegate, string pack)
		{
			if (pkgDelegate == null)
			{
				return;
			}
			long size = 0;
			// Files in all subfolders count; without a persistent folder the delegate still runs,
			// with 0.
			if (Directory.Exists(Application.persistentDataPath))
			{
				foreach (string file in Directory.GetFiles(Application.persistentDataPath, "*", SearchOption.AllDirectories))
				{
					size += new FileInfo(file).Length;
				}
			}
			pkgDelegate(size);
		}
	}
}
