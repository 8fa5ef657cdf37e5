// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not rebuilt): typed key/values kept in <Application.persistentDataPath>/PlayerPrefs.json, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly object gate = new object();
		static Dictionary<string, object> values;
		static string loadedFrom;

		// Before the folders are set the values live in memory only.
		static string FilePath
		{
			// Unity keeps preferences in a platform store such as the Windows registry or a macOS
			// plist, not in a file under persistentDataPath.
			get { return string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		// Reloads when the persistent folder changed (a test or the player set new folders).
		static Dictionary<string, object> Values()
		{
			string file = FilePath;
			if (values != null && loadedFrom == file)
			{
				return values;
			}
			values = new Dictionary<string, object>();
			loadedFrom = file;
			if (file != null && File.Exists(file))
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
				{
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						JsonElement v = p.Value.GetProperty("v");
						switch (p.Value.GetProperty("t").GetString())
						{
							case "i": values[p.Name] = v.GetInt32(); break;
							case "f": values[p.Name] = v.GetSingle(); break;
							default: values[p.Name] = v.GetString(); break;
						}
					}
				}
			}
			return values;
		}

		static T Get<T>(string key, T defaultValue)
		{
			lock (gate)
			{
				object v;
				return key != null && Values().TryGetValue(key, out v) && v is T t ? t : defaultValue;
			}
		}

		static void Set(string key, object value)
		{
			lock (gate)
			{
				if (value == null)
				{
					Values().Remove(key);
				}
				else
				{
					Values()[key] = value;
				}
				// Every set and delete rewrites the whole file at once, whereas Unity keeps
				// changes in memory until Save is called or the application quits.
				Save();
			}
		}

		public static int GetInt(string key)
		{
			return Get(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static float GetFloat(string key)
		{
			return Get(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static string GetString(string key)
		{
			return Get(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static bool HasKey(string key)
		{
			lock (gate)
			{
				return key != null && Values().ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			Set(key, null);
		}

		public static void DeleteAll()
		{
			lock (gate)
			{
				Values().Clear();
				Save();
			}
		}

		public static void Save()
		{
			lock (gate)
			{
				var m = new Dictionary<string, object>();
				foreach (var kv in Values())
				{
					m[kv.Key] = new Dictionary<string, object> { { "t", kv.Value is int ? "i" : kv.Value is float ? "f" : "s" }, { "v", kv.Value } };
				}
				string file = FilePath;
				if (file == null)
				{
					return;
				}
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, JsonSerializer.Serialize(m));
			}
		}
	}
}
