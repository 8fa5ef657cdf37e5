/*
 * Builds read paths into the app's bundled streaming assets folder for each platform.
 * InitStreamPath must run before either getter, since both start from STREAMING_WWW_ASSETS_PATH.
 */
using UnityEngine;

namespace GameFrameWork
{
	public class StreamingFileUtil
	{

		public static string STREAMING_WWW_ASSETS_PATH;
		

		public static string STREAMING_FILE_ASSETS_PATH;

		public StreamingFileUtil()
		{
		}

		public static void InitStreamPath()
		{
			if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			{
				STREAMING_WWW_ASSETS_PATH = Application.dataPath + "/StreamingAssets";
				STREAMING_FILE_ASSETS_PATH = STREAMING_WWW_ASSETS_PATH;
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				STREAMING_WWW_ASSETS_PATH = Application.dataPath + "/Raw";
				STREAMING_FILE_ASSETS_PATH = STREAMING_WWW_ASSETS_PATH;
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				STREAMING_WWW_ASSETS_PATH = "jar:file://" + Application.dataPath + "!/assets";
				STREAMING_FILE_ASSETS_PATH = Application.dataPath + "!assets";
			}
			else
			{
				STREAMING_WWW_ASSETS_PATH = Application.dataPath + "/config";
				STREAMING_FILE_ASSETS_PATH = STREAMING_WWW_ASSETS_PATH;
			}

		}
		
		
		public static string GetWWWStreamFilePath(string filename)
		{
			string assetsPath = STREAMING_WWW_ASSETS_PATH + "/" + filename;
			return assetsPath;
		}

		public static string GetStreamFileReadPath(string filename)
		{
			string path;
			if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			{
				path = "file:///" + GetWWWStreamFilePath(filename);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				path = "file://" + Application.streamingAssetsPath + "/" + filename;
			}
			else
			{
				path = GetWWWStreamFilePath(filename);
			}
			return path;
		}
	}
}
