// Stand-in for Unity's Mesh, MeshFilter, Renderer, MeshRenderer and SkinnedMeshRenderer (engine not rebuilt): mesh data and bounds are real, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off,
		On,
		TwoSided,
		ShadowsOnly
	}

	public enum LightProbeUsage
	{
		Off,
		BlendProbes,
		UseProxyVolume,
		CustomProvided = 4
	}

	public enum ReflectionProbeUsage
	{
		Off,
		BlendProbes,
		BlendProbesAndSkybox,
		Simple
	}
}

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector3[] _normals = new Vector3[0];
		Vector4[] _tangents = new Vector4[0];
		Vector2[] _uv = new Vector2[0];
		Vector2[] _uv2 = new Vector2[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];

		public Mesh()
		{
		}

		internal Mesh(Mesh src)
		{
			name = src.name;
			_vertices = Copy(src._vertices);
			_normals = Copy(src._normals);
			_tangents = Copy(src._tangents);
			_uv = Copy(src._uv);
			_uv2 = Copy(src._uv2);
			_colors = Copy(src._colors);
			_triangles = Copy(src._triangles);
			bounds = src.bounds;
		}

		static T[] Copy<T>(T[] a)
		{
			return a == null ? new T[0] : (T[])a.Clone();
		}

		public Bounds bounds { get; set; }

		public int vertexCount
		{
			get { return _vertices.Length; }
		}

		public Vector3[] vertices
		{
			get { return Copy(_vertices); }
			set { _vertices = Copy(value); RecalculateBounds(); }
		}

		public Vector3[] normals
		{
			get { return Copy(_normals); }
			// Any length is kept here, as for tangents, uv and uv2 below. Unity refuses such an
			// array when its length is neither zero nor the vertex count, logging an out-of-bounds
			// error as colors does.
			set { _normals = Copy(value); }
		}

		public Vector4[] tangents
		{
			get { return Copy(_tangents); }
			set { _tangents = Copy(value); }
		}

		public Vector2[] uv
		{
			get { return Copy(_uv); }
			set { _uv = Copy(value); }
		}

		public Vector2[] uv2
		{
			get { return Copy(_uv2); }
			set { _uv2 = Copy(value); }
		}

		public Color[] colors
		{
			get { return Copy(_colors); }
			set
			{
				// Like Unity: a colour array of another length than the vertices is refused.
				if (value != null && value.Length != 0 && value.Length != _vertices.Length)
				{
					Debug.LogError("Mesh.colors is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
					return;
				}
				_colors = Copy(value);
			}
		}

		public int[] triangles
		{
			get { return Copy(_triangles); }
			set
			{
				// Like Unity: indices past the vertices are refused and the old triangles stay.
				if (value != null && Array.Exists(value, i => i < 0 || i >= _vertices.Length))
				{
					Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + value.Length + ", VertexCount: " + _vertices.Length);
					return;
				}
				// An index count that is not a multiple of three is kept here. Unity refuses it
				// with an error and keeps the old triangles.
				_triangles = Copy(value); RecalculateBounds();
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		/// <summary>
		/// keepVertexLayout is ignored, so every attribute array is emptied either way. In Unity,
		/// true keeps the vertex attribute layout for the next data.
		/// </summary>
		public void Clear(bool keepVertexLayout)
		{
			_vertices = new Vector3[0];
			_normals = new Vector3[0];
			_tangents = new Vector4[0];
			_uv = new Vector2[0];
			_uv2 = new Vector2[0];
			_colors = new Color[0];
			_triangles = new int[0];
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Vector3 min = _vertices[0], max = _vertices[0];
			foreach (Vector3 v in _vertices)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			var b = new Bounds();
			b.SetMinMax(min, max);
			bounds = b;
		}

	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh _sharedMesh;
		bool instanced;

		public Mesh sharedMesh
		{
			get { return _sharedMesh; }
			set { _sharedMesh = value; instanced = false; }
		}

		// Like Unity: the first read gives this filter its own copy of the shared mesh (or a new empty mesh).
		public Mesh mesh
		{
			get
			{
				if (!instanced || _sharedMesh == null)
				{
					_sharedMesh = _sharedMesh != null ? new Mesh(_sharedMesh) { name = _sharedMesh.name + " Instance" } : new Mesh();
					instanced = true;
				}
				return _sharedMesh;
			}
			set
			{
				_sharedMesh = value;
				instanced = true;
			}
		}
	}

	public class Renderer : Component
	{
		[SerializeField] bool _enabled = true;
		[SerializeField] Material[] _materials = new Material[0];
		[SerializeField] ShadowCastingMode _shadowCastingMode = ShadowCastingMode.On;
		[SerializeField] bool _receiveShadows = true;
		[SerializeField] LightProbeUsage _lightProbeUsage = LightProbeUsage.BlendProbes;
		[SerializeField] ReflectionProbeUsage _reflectionProbeUsage = ReflectionProbeUsage.BlendProbes;
		[SerializeField] int _lightmapIndex = -1;
		[SerializeField] Vector4 _lightmapScaleOffset = new Vector4(1, 1, 0, 0);
		[SerializeField] int _sortingOrder;
		bool instanced;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public ShadowCastingMode shadowCastingMode { get { return _shadowCastingMode; } set { _shadowCastingMode = value; } }
		public bool receiveShadows { get { return _receiveShadows; } set { _receiveShadows = value; } }
		public LightProbeUsage lightProbeUsage { get { return _lightProbeUsage; } set { _lightProbeUsage = value; } }
		public ReflectionProbeUsage reflectionProbeUsage { get { return _reflectionProbeUsage; } set { _reflectionProbeUsage = value; } }
		public int lightmapIndex { get { return _lightmapIndex; } set { _lightmapIndex = value; } }
		public Vector4 lightmapScaleOffset { get { return _lightmapScaleOffset; } set { _lightmapScaleOffset = value; } }
		public int sortingOrder { get { return _sortingOrder; } set { _sortingOrder = value; } }

		// Nothing is drawn: an enabled renderer in an active hierarchy counts as visible.
		public bool isVisible
		{
			get { return _enabled && gameObject.activeInHierarchy; }
		}

		public Material sharedMaterial
		{
			get { return _materials.Length > 0 ? _materials[0] : null; }
			set
			{
				if (_materials.Length == 0)
				{
					_materials = new Material[1];
				}
				_materials[0] = value;
			}
		}

		// Like Unity: the first read gives this renderer its own copies of its materials.
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					for (int i = 0; i < _materials.Length; i++)
					{
						if (_materials[i] != null)
						{
							_materials[i] = new Material(_materials[i]) { name = _materials[i].name + " (Instance)" };
						}
					}
					instanced = true;
				}
				return (Material[])_materials.Clone();
			}
			set { _materials = value == null ? new Material[0] : (Material[])value.Clone(); instanced = true; }
		}

		public Material material
		{
			get
			{
				Material[] m = materials;
				return m.Length > 0 ? m[0] : null;
			}
			set { sharedMaterial = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] Mesh _sharedMesh;
		[SerializeField] Transform[] _bones = new Transform[0];

		public Mesh sharedMesh { get { return _sharedMesh; } set { _sharedMesh = value; } }
		public Transform[] bones { get { return _bones; } set { _bones = value ?? new Transform[0]; } }

		// No skinning is computed: the baked mesh is the shared mesh as it is.
		public void BakeMesh(Mesh mesh)
		{
			mesh.Clear();
			if (_sharedMesh != null)
			{
				mesh.vertices = _sharedMesh.vertices;
				mesh.normals = _sharedMesh.normals;
				mesh.uv = _sharedMesh.uv;
				mesh.triangles = _sharedMesh.triangles;
			}
		}
	}
}
