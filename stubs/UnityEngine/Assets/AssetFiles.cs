// Stand-in for Unity's asset import (engine not rebuilt): turns an asset file into an Object by its extension (prefab JSON, PNG/JPG placeholder, text asset, bundle manifest).
using System;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	internal static class AssetFiles
	{
		public static Type KindOf(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (Path.GetFileNameWithoutExtension(file).ToLowerInvariant() == "assetbundlemanifest")
			{
				return typeof(AssetBundleManifest);
			}
			if (ext == ".prefab")
			{
				return typeof(GameObject);
			}
			if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
			{
				return typeof(Texture2D);
			}
			// Every other extension, audio and materials included, gives a TextAsset of the raw
			// bytes, whereas Unity imports each kind as its own asset type.
			return typeof(TextAsset);
		}

		public static bool Fits(Type kind, Type want)
		{
			return want == null || want.IsAssignableFrom(kind) || (kind == typeof(GameObject) && typeof(Component).IsAssignableFrom(want));
		}

		// The object a caller asking for `want` gets: a prefab's root component when a component type is asked for.
		public static Object Pick(Object obj, Type want)
		{
			if (obj is GameObject go && want != null && typeof(Component).IsAssignableFrom(want))
			{
				return go.GetComponent(want);
			}
			return obj != null && (want == null || want.IsInstanceOfType(obj)) ? obj : null;
		}

		// loadAsset resolves {"$asset": path} references inside a prefab.
		public static Object Load(string file, byte[] bytes, Func<string, Type, Object> loadAsset)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			Type kind = KindOf(file);
			if (kind == typeof(GameObject))
			{
				return PrefabLoader.Load(Encoding.UTF8.GetString(bytes), name, loadAsset);
			}
			if (kind == typeof(Texture2D))
			{
				return Texture2D.FromImageBytes(bytes, name);
			}
			if (kind == typeof(AssetBundleManifest))
			{
				return AssetBundleManifest.FromJson(Encoding.UTF8.GetString(bytes));
			}
			return new TextAsset(name, bytes);
		}
	}

	internal static class PrefabLoader
	{
		public static GameObject Load(string json, string name, Func<string, Type, Object> loadAsset)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, SerialReader.Options))
			{
				var pending = new System.Collections.Generic.List<(Component, JsonElement)>();
				var inactive = new System.Collections.Generic.List<GameObject>();
				GameObject root = Build(doc.RootElement, null, name, pending, inactive);
				var reader = new SerialReader { resolveObject = (e, t) => Resolve(e, t, root, loadAsset) };
				foreach (var (c, fields) in pending)
				{
					reader.ReadInto(c, fields);
				}
				foreach (GameObject go in inactive)
				{
					go.SetActive(false);
				}
				return root;
			}
		}

		static GameObject Build(JsonElement e, Transform parent, string name, System.Collections.Generic.List<(Component, JsonElement)> pending, System.Collections.Generic.List<GameObject> inactive)
		{
			JsonElement v;
			if (e.TryGetProperty("name", out v))
			{
				name = v.GetString();
			}
			GameObject go = GameObject.CreateAsset(name);
			Transform tr = go.transform;
			if (parent != null)
			{
				tr.SetParent(parent, false);
			}
			var r = new SerialReader();
			if (e.TryGetProperty("tag", out v))
			{
				go.tag = v.GetString();
			}
			if (e.TryGetProperty("layer", out v))
			{
				go.layer = v.GetInt32();
			}
			if (e.TryGetProperty("position", out v))
			{
				tr.localPosition = (Vector3)r.Read(v, typeof(Vector3));
			}
			if (e.TryGetProperty("rotation", out v))
			{
				tr.localRotation = v.GetArrayLength() == 3 ? Quaternion.Euler((Vector3)r.Read(v, typeof(Vector3))) : (Quaternion)r.Read(v, typeof(Quaternion));
			}
			if (e.TryGetProperty("scale", out v))
			{
				tr.localScale = (Vector3)r.Read(v, typeof(Vector3));
			}
			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement ce in v.EnumerateArray())
				{
					string typeName = ce.GetProperty("type").GetString();
					Type t = ComponentTypes.Find(typeName);
					if (t == null)
					{
						Debug.LogWarning("Prefab " + name + ": unknown component type " + typeName);
						continue;
					}
					Component c = typeof(Transform).IsAssignableFrom(t) && t.IsInstanceOfType(tr) ? tr : go.AddComponent(t);
					JsonElement en;
					if (ce.TryGetProperty("enabled", out en))
					{
						t.GetProperty("enabled")?.SetValue(c, en.GetBoolean());
					}
					if (ce.TryGetProperty("fields", out en))
					{
						pending.Add((c, en));
					}
				}
			}
			if (e.TryGetProperty("children", out v))
			{
				foreach (JsonElement ch in v.EnumerateArray())
				{
					Build(ch, tr, "GameObject", pending, inactive);
				}
			}
			if (e.TryGetProperty("active", out v) && !v.GetBoolean())
			{
				inactive.Add(go);
			}
			return go;
		}

		static object Resolve(JsonElement e, Type t, GameObject root, Func<string, Type, Object> loadAsset)
		{
			JsonElement v;
			if (t == typeof(Shader) && e.ValueKind == JsonValueKind.String)
			{
				return Shader.Find(e.GetString());
			}
			if (t == typeof(Shader) && e.ValueKind == JsonValueKind.Object && e.TryGetProperty("$asset", out v))
			{
				return Shader.Find(v.GetString());
			}
			if (e.ValueKind == JsonValueKind.String)
			{
				return loadAsset(e.GetString(), t);
			}
			if (e.ValueKind != JsonValueKind.Object)
			{
				return null;
			}
			if (e.TryGetProperty("$asset", out v))
			{
				return loadAsset(v.GetString(), t);
			}
			if (!e.TryGetProperty("$ref", out v))
			{
				Debug.LogWarning("Prefab " + root.name + ": a " + t.Name + " field needs {\"$ref\"} or {\"$asset\"}");
				return null;
			}
			string path = v.GetString();
			Transform found = string.IsNullOrEmpty(path) ? root.transform : root.transform.Find(path);
			if (found == null)
			{
				Debug.LogWarning("Prefab " + root.name + ": no object at '" + path + "'");
				return null;
			}
			Type want = t;
			if (e.TryGetProperty("$type", out v))
			{
				want = ComponentTypes.Find(v.GetString()) ?? t;
			}
			object result = typeof(Component).IsAssignableFrom(want) ? found.GetComponent(want) : (object)found.gameObject;
			return t.IsInstanceOfType(result) ? result : null;
		}
	}
}
