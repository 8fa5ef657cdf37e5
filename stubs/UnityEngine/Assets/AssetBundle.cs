// Stand-in for Unity's UnityEngine.AssetBundle and its requests (engine not rebuilt): a bundle is a zip archive of asset files named by their lower-case asset path.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		static readonly List<AssetBundle> loaded = new List<AssetBundle>();

		readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		string source;

		AssetBundle()
		{
		}

		public static AssetBundle LoadFromFile(string path)
		{
			path = WWW.LocalPath(path);
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			return Open(File.ReadAllBytes(path), Path.GetFullPath(path));
		}

		/// <summary>
		/// Unity's LoadFromFileAsync reads the bundle in the background, but this stub reads and
		/// unpacks the whole file before the request is made. A missing or broken file therefore
		/// already gives a request whose assetBundle is null.
		/// </summary>
		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			return new AssetBundleCreateRequest(LoadFromFile(path));
		}

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			return Open(binary, null);
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			return new AssetBundleCreateRequest(LoadFromMemory(binary));
		}

		static AssetBundle[] LoadedBundles()
		{
			lock (loaded)
			{
				return loaded.ToArray();
			}
		}

		static AssetBundle Open(byte[] data, string source)
		{
			var ab = new AssetBundle();
			ab.source = source;
			ab.name = source != null ? Path.GetFileName(source) : "";
			try
			{
				using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry en in zip.Entries)
					{
						if (en.FullName.EndsWith("/"))
						{
							continue;
						}
						using (Stream s = en.Open())
						{
							var ms = new MemoryStream();
							s.CopyTo(ms);
							ab.files[en.FullName.Replace('\\', '/')] = ms.ToArray();
						}
					}
				}
			}
			catch (InvalidDataException)
			{
				Debug.LogError("Failed to decompress data for the AssetBundle '" + (source ?? "memory") + "'.");
				return null;
			}
			lock (loaded)
			{
				// Only bundles read from a file are checked here, and only by full path, so a
				// bundle from memory or the same file under another path is added again. Unity
				// refuses a second load of any bundle that is already loaded, however it was read.
				if (source != null && loaded.Exists(b => b.source == source))
				{
					Debug.LogError("The AssetBundle '" + source + "' can't be loaded because another AssetBundle with the same files is already loaded.");
					return null;
				}
				loaded.Add(ab);
			}
			return ab;
		}

		string Match(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			name = name.Replace('\\', '/');
			if (files.ContainsKey(name))
			{
				return name;
			}
			foreach (string k in files.Keys)
			{
				if (string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileName(k), name, StringComparison.OrdinalIgnoreCase))
				{
					return k;
				}
			}
			return null;
		}

		Object LoadEntry(string key)
		{
			Object obj;
			if (assets.TryGetValue(key, out obj) && obj != null)
			{
				return obj;
			}
			try
			{
				obj = AssetFiles.Load(key, files[key], LoadReferenced);
			}
			catch (Exception e)
			{
				Debug.LogError("AssetBundle " + name + ": cannot load " + key + ": " + e.Message);
				return null;
			}
			assets[key] = obj;
			return obj;
		}

		// A prefab's {"$asset"} is looked up in this bundle, then in the other loaded bundles, then in Resources.
		Object LoadReferenced(string path, Type type)
		{
			string key = Match(path);
			if (key != null)
			{
				return AssetFiles.Pick(LoadEntry(key), type);
			}
			foreach (AssetBundle ab in LoadedBundles())
			{
				if (ab != this && ab.Match(path) != null)
				{
					return ab.LoadAsset(path, type);
				}
			}
			return Resources.Load(path, type);
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(Object));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAsset(name, typeof(T)) as T;
		}

		public Object LoadAsset(string name, Type type)
		{
			string key = Match(name);
			if (key == null || !AssetFiles.Fits(AssetFiles.KindOf(key), type))
			{
				return null;
			}
			return AssetFiles.Pick(LoadEntry(key), type);
		}

		public AssetBundleRequest LoadAssetAsync(string name)
		{
			return new AssetBundleRequest(LoadAsset(name));
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
		{
			return new AssetBundleRequest(LoadAsset<T>(name));
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			return new AssetBundleRequest(LoadAsset(name, type));
		}

		public Object[] LoadAllAssets()
		{
			return LoadAllAssets(typeof(Object));
		}

		public T[] LoadAllAssets<T>() where T : Object
		{
			return Array.ConvertAll(LoadAllAssets(typeof(T)), o => (T)o);
		}

		public Object[] LoadAllAssets(Type type)
		{
			var list = new List<Object>();
			foreach (string k in GetAllAssetNames())
			{
				if (AssetFiles.Fits(AssetFiles.KindOf(k), type))
				{
					Object o = AssetFiles.Pick(LoadEntry(k), type);
					if (o != null)
					{
						list.Add(o);
					}
				}
			}
			return list.ToArray();
		}

		public string[] GetAllAssetNames()
		{
			var names = new List<string>(files.Keys);
			names.Sort(StringComparer.Ordinal);
			return names.ToArray();
		}

		public bool Contains(string name)
		{
			return Match(name) != null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in assets.Values)
				{
					if (o != null)
					{
						DestroyImmediate(o);
					}
				}
			}
			assets.Clear();
			files.Clear();
			lock (loaded)
			{
				loaded.Remove(this);
			}
			DestroyImmediate(this);
		}
	}

	/// <summary>
	/// This request is finished as soon as it exists: isDone is always true and progress is always
	/// 1. Unity's request advances while the bundle loads.
	/// </summary>
	public class AssetBundleCreateRequest : AsyncOperation
	{
		readonly AssetBundle _bundle;

		internal AssetBundleCreateRequest(AssetBundle bundle)
		{
			_bundle = bundle;
		}

		public AssetBundle assetBundle
		{
			get { return _bundle; }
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

	// As in the engine, a bundle's request is a ResourceRequest: its asset is loaded at once.
	public class AssetBundleRequest : ResourceRequest
	{
		internal AssetBundleRequest(Object asset) : base(asset)
		{
		}
	}

	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, (string hash, string[] deps)> bundles = new Dictionary<string, (string, string[])>();
		readonly List<string> order = new List<string>();

		AssetBundleManifest()
		{
		}

		// {"bundles":{"name":{"hash":"...","dependencies":["a","b"]}}}
		internal static AssetBundleManifest FromJson(string json)
		{
			var m = new AssetBundleManifest();
			m.name = "AssetBundleManifest";
			using (var doc = System.Text.Json.JsonDocument.Parse(json, SerialReader.Options))
			{
				foreach (var p in doc.RootElement.GetProperty("bundles").EnumerateObject())
				{
					var deps = new List<string>();
					if (p.Value.TryGetProperty("dependencies", out var d))
					{
						foreach (var x in d.EnumerateArray())
						{
							deps.Add(x.GetString());
						}
					}
					string hash = p.Value.TryGetProperty("hash", out var h) ? h.GetString() : "";
					m.bundles[p.Name] = (hash, deps.ToArray());
					m.order.Add(p.Name);
				}
			}
			return m;
		}

		public string[] GetAllAssetBundles()
		{
			return order.ToArray();
		}

		public string[] GetDirectDependencies(string assetBundleName)
		{
			(string, string[]) b;
			return bundles.TryGetValue(assetBundleName ?? "", out b) ? (string[])b.Item2.Clone() : new string[0];
		}

		public string[] GetAllDependencies(string assetBundleName)
		{
			var all = new List<string>();
			var todo = new Queue<string>(GetDirectDependencies(assetBundleName));
			while (todo.Count > 0)
			{
				string n = todo.Dequeue();
				if (n == assetBundleName || all.Contains(n))
				{
					continue;
				}
				all.Add(n);
				foreach (string x in GetDirectDependencies(n))
				{
					todo.Enqueue(x);
				}
			}
			return all.ToArray();
		}

		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			(string, string[]) b;
			return bundles.TryGetValue(assetBundleName ?? "", out b) ? Hash128.Parse(b.Item1) : new Hash128();
		}
	}

	public struct Hash128 : IEquatable<Hash128>
	{
		ulong hi, lo;

		public bool isValid
		{
			get { return hi != 0 || lo != 0; }
		}

		public static Hash128 Parse(string hashString)
		{
			string s = (hashString ?? "").Trim().PadRight(32, '0');
			var h = new Hash128();
			ulong.TryParse(s.Substring(0, 16), System.Globalization.NumberStyles.HexNumber, null, out h.hi);
			ulong.TryParse(s.Substring(16, 16), System.Globalization.NumberStyles.HexNumber, null, out h.lo);
			return h;
		}

		public override string ToString()
		{
			return hi.ToString("x16") + lo.ToString("x16");
		}

		public bool Equals(Hash128 other)
		{
			return hi == other.hi && lo == other.lo;
		}

		public override bool Equals(object obj)
		{
			return obj is Hash128 h && Equals(h);
		}

		public override int GetHashCode()
		{
			return (hi ^ lo).GetHashCode();
		}

		public static bool operator ==(Hash128 a, Hash128 b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(Hash128 a, Hash128 b)
		{
			return !a.Equals(b);
		}
	}

	public static class Caching
	{
		/// <summary>
		/// This stub deletes nothing and always returns true, whereas Unity's CleanCache removes
		/// the cached bundle files.
		/// </summary>
		public static bool CleanCache()
		{
			return true;
		}
	}
}
