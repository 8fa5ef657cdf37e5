// Stand-in for Unity's Material, Shader, MaterialPropertyBlock and Graphics (engine not rebuilt): property values are kept and read back; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		internal static readonly MaterialPropertyBlock globals = new MaterialPropertyBlock();

		Shader()
		{
		}

		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			lock (found)
			{
				Shader s;
				// Any non-empty name gives a shader, made on the first call and reused after,
				// where Unity returns null for a shader it cannot find.
				if (!found.TryGetValue(name, out s) || s == null)
				{
					found[name] = s = new Shader { name = name };
				}
				return s;
			}
		}

		public static int PropertyToID(string name)
		{
			lock (ids)
			{
				int id;
				if (!ids.TryGetValue(name ?? "", out id))
				{
					ids[name ?? ""] = id = ids.Count + 1;
				}
				return id;
			}
		}

		public static void SetGlobalFloat(string name, float value) { globals.SetFloat(name, value); }
		public static void SetGlobalFloat(int nameID, float value) { globals.SetFloat(nameID, value); }
		public static void SetGlobalColor(string name, Color value) { globals.SetColor(name, value); }
		public static void SetGlobalColor(int nameID, Color value) { globals.SetColor(nameID, value); }
		public static void SetGlobalVector(string name, Vector4 value) { globals.SetVector(name, value); }
		public static void SetGlobalVector(int nameID, Vector4 value) { globals.SetVector(nameID, value); }
		public static void SetGlobalTexture(string name, Texture value) { globals.SetTexture(name, value); }
		public static void SetGlobalTexture(int nameID, Texture value) { globals.SetTexture(nameID, value); }
		public static float GetGlobalFloat(string name) { return globals.GetFloat(name); }
		public static float GetGlobalFloat(int nameID) { return globals.GetFloat(nameID); }
		public static Vector4 GetGlobalVector(string name) { return globals.GetVector(name); }
		public static Vector4 GetGlobalVector(int nameID) { return globals.GetVector(nameID); }
	}

	// Property values by id; Material and MaterialPropertyBlock store theirs here.
	public class MaterialPropertyBlock
	{
		internal Dictionary<int, object> values = new Dictionary<int, object>();

		public void Clear() { values.Clear(); }

		T Get<T>(int id)
		{
			object v;
			return values.TryGetValue(id, out v) && v is T t ? t : default(T);
		}

		public void SetFloat(string name, float value) { values[Shader.PropertyToID(name)] = value; }
		public void SetFloat(int nameID, float value) { values[nameID] = value; }
		public void SetColor(string name, Color value) { values[Shader.PropertyToID(name)] = value; }
		public void SetColor(int nameID, Color value) { values[nameID] = value; }
		public void SetVector(string name, Vector4 value) { values[Shader.PropertyToID(name)] = value; }
		public void SetVector(int nameID, Vector4 value) { values[nameID] = value; }
		public void SetTexture(string name, Texture value) { values[Shader.PropertyToID(name)] = value; }
		public void SetTexture(int nameID, Texture value) { values[nameID] = value; }
		public float GetFloat(string name) { return Get<float>(Shader.PropertyToID(name)); }
		public float GetFloat(int nameID) { return Get<float>(nameID); }
		public Color GetColor(string name) { return Get<Color>(Shader.PropertyToID(name)); }
		public Color GetColor(int nameID) { return Get<Color>(nameID); }
		public Vector4 GetVector(string name) { return Get<Vector4>(Shader.PropertyToID(name)); }
		public Vector4 GetVector(int nameID) { return Get<Vector4>(nameID); }
		public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name)); }
		public Texture GetTexture(int nameID) { return Get<Texture>(nameID); }
	}

	public class Material : Object
	{
		[NonSerialized] MaterialPropertyBlock props = new MaterialPropertyBlock();

		Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			CopyPropertiesFromMaterial(source);
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
		}

		public Shader shader { get; set; }
		/// <summary>
		/// Starts at 2000 whatever the shader is, where Unity takes the queue from the shader until
		/// one is set.
		/// </summary>
		public int renderQueue { get; set; } = 2000;
		/// <summary>
		/// Settable and 1 by default here; in Unity it is read-only and given by the shader.
		/// </summary>
		public int passCount { get; set; } = 1;

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { Vector4 v = GetVector("_MainTex_ST"); return new Vector2(v.z, v.w); }
			// Resets the tiling to (1, 1) as well, where Unity changes only the offset and keeps
			// the tiling.
			set { SetVector("_MainTex_ST", new Vector4(1, 1, value.x, value.y)); }
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			props = new MaterialPropertyBlock();
			if (mat == null)
			{
				return;
			}
			props.values = new Dictionary<int, object>(mat.props.values);
		}

		public void SetFloat(string name, float value) { props.SetFloat(name, value); }
		public void SetFloat(int nameID, float value) { props.SetFloat(nameID, value); }
		public void SetColor(string name, Color value) { props.SetColor(name, value); }
		public void SetColor(int nameID, Color value) { props.SetColor(nameID, value); }
		public void SetVector(string name, Vector4 value) { props.SetVector(name, value); }
		public void SetVector(int nameID, Vector4 value) { props.SetVector(nameID, value); }
		public void SetTexture(string name, Texture value) { props.SetTexture(name, value); }
		public void SetTexture(int nameID, Texture value) { props.SetTexture(nameID, value); }
		public float GetFloat(string name) { return props.GetFloat(name); }
		public float GetFloat(int nameID) { return props.GetFloat(nameID); }
		public Color GetColor(string name) { return props.GetColor(name); }
		public Color GetColor(int nameID) { return props.GetColor(nameID); }
		public Vector4 GetVector(string name) { return props.GetVector(name); }
		public Vector4 GetVector(int nameID) { return props.GetVector(nameID); }
		public Texture GetTexture(string name) { return props.GetTexture(name); }
		public Texture GetTexture(int nameID) { return props.GetTexture(nameID); }
	}

	public static class Graphics
	{
		/// <summary>
		/// The destination keeps its content, where Unity draws the source into it.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
		{
		}

		public static void Blit(Texture source, Material mat, int pass = -1)
		{
		}
	}
}
