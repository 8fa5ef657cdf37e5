// Stand-in for Unity's UnityEngine.Object (engine not rebuilt): names, ids, Unity null (a destroyed object == null), Destroy, Instantiate, Find.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// Gives every Object an id, a name shared with its GameObject when it is a component, and
	/// Unity-style null, where a destroyed object compares equal to null and converts to false.
	/// </summary>
	[Flags]
	public enum HideFlags
	{
		None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
		DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
	}

	public class Object
	{
		static int lastId;
		internal int m_id = Interlocked.Increment(ref lastId);
		internal bool m_destroyed;
		internal string m_name = "";

		public HideFlags hideFlags { get; set; }

		public string name
		{
			get { return this is Component c && c.m_go != null ? c.m_go.m_name : m_name; }
			set
			{
				if (this is Component c && c.m_go != null)
				{
					c.m_go.m_name = value;
				}
				else
				{
					m_name = value;
				}
			}
		}

		internal Object CloneRaw()
		{
			var o = (Object)MemberwiseClone();
			o.m_id = Interlocked.Increment(ref lastId);
			o.m_destroyed = false;
			o.m_name = m_name + "(Clone)";
			return o;
		}

		public int GetInstanceID()
		{
			return m_id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override int GetHashCode()
		{
			return m_id;
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return Same(this, (Object)other);
		}

		static bool Same(Object a, Object b)
		{
			bool an = a is null, bn = b is null;
			if (an && bn)
			{
				return true;
			}
			if (bn)
			{
				return a.m_destroyed;
			}
			if (an)
			{
				return b.m_destroyed;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object x, Object y)
		{
			return Same(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !Same(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return !(exists is null) && !exists.m_destroyed;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj)
			{
				Engine.QueueDestroy(obj, t);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored here, whereas Unity refuses to destroy an asset unless
		/// it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_go;
			if (go && go.scene.IsValid())
			{
				// Moves the whole hierarchy's root, whereas Unity only warns and works for root
				// objects or components on them.
				Transform root = go.transform.root;
				root.m_go.MoveToScene(Engine.ddolScene);
			}
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, false, false, default, default);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Clone(original, parent, false, false, default, default);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Cloner.Clone(original, parent, instantiateInWorldSpace, false, default, default);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, null, false, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Cloner.Clone(original, parent, false, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Instantiate((Object)original, parent, worldPositionStays);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type, true))
			{
				return o;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return new List<Object>(Engine.FindAll(type, true)).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (Object o in Engine.FindAll(typeof(T), true))
			{
				list.Add((T)o);
			}
			return list.ToArray();
		}
	}
}
