// Stand-in for Unity's UnityEngine.Resources (engine not rebuilt): loads <Application.dataPath>/Resources/<path>.<ext> by the asset forms in the README.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path, systemTypeInstance);
			if (file == null)
			{
				return null;
			}
			Object obj;
			lock (cache)
			{
				cache.TryGetValue(file, out obj);
			}
			if (obj == null)
			{
				try
				{
					obj = AssetFiles.Load(file, File.ReadAllBytes(file), Load);
				}
				catch (Exception e)
				{
					Debug.LogError("Resources.Load(\"" + path + "\"): " + file + ": " + e.Message);
					return null;
				}
				lock (cache)
				{
					cache[file] = obj;
				}
			}
			return AssetFiles.Pick(obj, systemTypeInstance);
		}

		public static ResourceRequest LoadAsync(string path)
		{
			// The asset is loaded synchronously before this returns, so the request is already
			// done with progress 1, whereas Unity's LoadAsync loads in the background and
			// completes on a later frame.
			return new ResourceRequest(Load(path));
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest(Load<T>(path));
		}

		// Loaded assets stay cached while alive, so nothing is unloaded here.
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new ResourceRequest(null);
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			lock (cache)
			{
				foreach (var kv in cache)
				{
					if (ReferenceEquals(kv.Value, assetToUnload))
					{
						cache.Remove(kv.Key);
						break;
					}
				}
			}
		}

		static string FindFile(string path, Type want)
		{
			if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(Application.dataPath))
			{
				return null;
			}
			path = path.Replace('\\', '/').Trim('/');
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir))
			{
				return null;
			}
			string baseName = Path.GetFileName(path);
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (StringComparison cmp in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
			{
				foreach (string f in files)
				{
					if (!f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), baseName, cmp) && AssetFiles.Fits(AssetFiles.KindOf(f), want))
					{
						return f;
					}
				}
			}
			return null;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		readonly Object _asset;

		internal ResourceRequest(Object asset)
		{
			_asset = asset;
		}

		public Object asset
		{
			get { return _asset; }
		}

		public override bool isDone
		{
			get { return true; }
		}

		public override float progress
		{
			get { return 1f; }
		}
	}
}
