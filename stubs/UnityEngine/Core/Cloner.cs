// Stand-in for Unity's Object.Instantiate (engine not rebuilt): deep copy of a hierarchy with its components' serialized fields, references inside the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static Component NewComponent(Type t)
		{
			try
			{
				return (Component)Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return (Component)RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		internal static Object Clone(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
		{
			if (original is null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject src = original as GameObject ?? (original as Component)?.m_go;
			if (src == null)
			{
				return original.CloneRaw();
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(src, map);
			foreach (var kv in map)
			{
				if (kv.Key is Component c && !(c is Transform))
				{
					foreach (FieldInfo f in Fields(c.GetType()))
					{
						f.SetValue(kv.Value, Copy(f.GetValue(c), f.FieldType, map, 0));
					}
				}
			}
			root.m_name = src.m_name + "(Clone)";
			root.m_active = false;
			if (parent != null)
			{
				root.m_transform.SetParent(parent, worldStays);
			}
			else
			{
				root.MoveToScene(Engine.activeScene);
			}
			if (hasPose)
			{
				root.m_transform.position = pos;
				root.m_transform.rotation = rot;
			}
			root.SetActive(src.m_active);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = GameObject.CreateAsset(src.m_name);
			map[src] = g;
			map[src.m_transform] = g.m_transform;
			g.m_active = src.m_active;
			g.tag = src.tag;
			g.layer = src.layer;
			g.hideFlags = src.hideFlags;
			g.isStatic = src.isStatic;
			Transform st = src.m_transform, gt = g.m_transform;
			gt.localPosition = st.localPosition;
			gt.localRotation = st.localRotation;
			gt.localScale = st.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed)
				{
					continue;
				}
				Component n = NewComponent(c.GetType());
				n.m_go = g;
				n.hideFlags = c.hideFlags;
				if (c is Behaviour b)
				{
					((Behaviour)n).m_enabled = b.m_enabled;
				}
				g.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in st.m_children)
			{
				Transform ct = CopyTree(ch.m_go, map).m_transform;
				ct.m_parent = gt;
				gt.m_children.Add(ct);
			}
			return g;
		}

		// Unity's serialized fields: public or [SerializeField], not static/readonly/[NonSerialized], of a type Unity serializes.
		static List<FieldInfo> Fields(Type type)
		{
			lock (fieldCache)
			{
				if (fieldCache.TryGetValue(type, out var list))
				{
					return list;
				}
				list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
						{
							list.Add(f);
						}
					}
				}
				fieldCache[type] = list;
				return list;
			}
		}

		static bool Serializable(Type t)
		{
			// Any struct counts as serializable here, even one without [Serializable]; Unity
			// serializes only [Serializable] custom structs and a few built-in value types.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type e = t.GetGenericArguments()[0];
				return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(e);
			}
			return t.IsClass && t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		static object Copy(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the copy; Unity's serializer does not keep null for a
			// plain [Serializable] class field and gives the copy a new default instance instead.
			if (v == null)
			{
				return null;
			}
			if (v is Object o)
			{
				return map.TryGetValue(o, out Object m) ? m : o;
			}
			// A struct is copied whole, private unmarked fields included; Unity copies only a
			// struct's serialized fields, so the others would come back as defaults.
			if (t.IsValueType || v is string)
			{
				return v;
			}
			if (t.IsArray)
			{
				var src = (Array)v;
				Type e = t.GetElementType();
				Array a = Array.CreateInstance(e, src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					a.SetValue(Copy(src.GetValue(i), e, map, depth), i);
				}
				return a;
			}
			if (v is IList list)
			{
				Type e = t.GetGenericArguments()[0];
				var l = (IList)Activator.CreateInstance(t);
				foreach (object x in list)
				{
					l.Add(Copy(x, e, map, depth));
				}
				return l;
			}
			if (depth > 7)
			{
				return null;
			}
			object n;
			try
			{
				n = Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				n = RuntimeHelpers.GetUninitializedObject(t);
			}
			// Like Unity's Instantiate: the source is serialized and the copy deserialized (SerializableDictionary's lists).
			(v as ISerializationCallbackReceiver)?.OnBeforeSerialize();
			foreach (FieldInfo f in Fields(t))
			{
				f.SetValue(n, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
			}
			(n as ISerializationCallbackReceiver)?.OnAfterDeserialize();
			return n;
		}
	}
}
