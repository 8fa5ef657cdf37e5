// Stand-in for Unity's Texture, Texture2D and RenderTexture (engine not rebuilt): blank placeholders that keep their size and settings; nothing is drawn.
using System;

namespace UnityEngine
{
	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7
	}

	public class Texture : Object
	{
		[SerializeField] int _width;
		[SerializeField] int _height;

		public virtual int width
		{
			get { return _width; }
			set { _width = value; }
		}

		public virtual int height
		{
			get { return _height; }
			set { _height = value; }
		}

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Size from a PNG or JPEG header; other data gives Unity's 8x8 "missing" size.
		internal static Texture2D FromImageBytes(byte[] b, string name)
		{
			int w = 8, h = 8;
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
				h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
			}
			else if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < b.Length && b[i] == 0xFF)
				{
					int m = b[i + 1];
					int len = (b[i + 2] << 8) | b[i + 3];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						h = (b[i + 5] << 8) | b[i + 6];
						w = (b[i + 7] << 8) | b[i + 8];
						break;
					}
					i += 2 + len;
				}
			}
			return new Texture2D(w, h) { name = name };
		}
	}

	public class RenderTexture : Texture
	{
		static readonly System.Collections.Generic.List<RenderTexture> pool = new System.Collections.Generic.List<RenderTexture>();

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		/// <summary>
		/// Nothing is allocated, so this gives true every time. Unity creates the GPU resource and
		/// can return false.
		/// </summary>
		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}

		/// <summary>
		/// Textures handed back to the pool stay there for good. Unity destroys temporaries left
		/// unused for a few frames.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			lock (pool)
			{
				int i = pool.FindIndex(r => r != null && r.width == width && r.height == height && r.depth == depthBuffer && r.format == format);
				if (i >= 0)
				{
					RenderTexture r = pool[i];
					pool.RemoveAt(i);
					return r;
				}
			}
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null)
			{
				lock (pool)
				{
					pool.Add(temp);
				}
			}
		}
	}
}
