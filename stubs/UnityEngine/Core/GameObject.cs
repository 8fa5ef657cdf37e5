// Stand-in for Unity's UnityEngine.GameObject (engine not rebuilt): components, active state, tags, layers, Find by name, path and tag.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Keeps its components in a list that starts with its Transform, its own active flag, and a
	/// scene reference that only a root object's value counts for, since sceneData reads it from
	/// the hierarchy root. Component lookups walk that list and the child tree, skipping destroyed
	/// components and, unless asked otherwise, inactive objects. SetActive tells the engine only
	/// when the object's live state actually flips.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_active = true;
		internal SceneData m_scene;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, Engine.activeScene)
		{
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		GameObject(string name, SceneData scene)
		{
			m_name = name;
			m_transform = new Transform { m_go = this };
			m_components.Add(m_transform);
			m_scene = scene;
			scene?.roots.Add(this);
		}

		internal static GameObject CreateAsset(string name)
		{
			return new GameObject(name, (SceneData)null);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for any
		/// other value.
		/// </summary>
		public int layer { get; set; }

		/// <summary>
		/// Any string is stored, whereas Unity reports an error for a tag that is not defined in
		/// its tag list. CompareTag and the FindWithTag family here just compare strings, where
		/// Unity rejects an undefined tag.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool isStatic { get; set; }

		public bool activeSelf
		{
			get { return m_active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t is not null; t = t.m_parent)
				{
					if (!t.m_go.m_active)
					{
						return false;
					}
				}
				return true;
			}
		}

		internal bool live
		{
			get { return !m_destroyed && sceneData != null && activeInHierarchy; }
		}

		internal SceneData sceneData
		{
			get { return m_transform.root.m_go.m_scene; }
		}

		public Scene scene
		{
			get { return new Scene(sceneData); }
		}

		public void SetActive(bool value)
		{
			if (value == m_active || m_destroyed)
			{
				return;
			}
			bool was = live;
			m_active = value;
			if (was != live)
			{
				Engine.LiveChanged(this, !was);
			}
		}

		internal void MoveToScene(SceneData s)
		{
			SceneData old = m_scene;
			if (old == s)
			{
				return;
			}
			old?.roots.Remove(this);
			m_scene = s;
			s?.roots.Add(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + componentType + " to " + m_name);
				return null;
			}
			Component c = Cloner.NewComponent(componentType);
			c.m_go = this;
			m_components.Add(c);
			if (live && c is MonoBehaviour mb)
			{
				Engine.Activate(mb);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
			{
				if (c is T t && !c.m_destroyed)
				{
					return t;
				}
			}
			return default;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if ((c.GetType().Name == type || c.GetType().FullName == type) && !c.m_destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			return Collect<T>(false, false, true).ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			results.AddRange(Collect<T>(false, false, true));
		}

		public Component[] GetComponents(Type type)
		{
			return Collect<Component>(false, false, true).FindAll(type.IsInstanceOfType).ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> l = Collect<T>(true, includeInactive, false);
			return l.Count > 0 ? l[0] : default;
		}

		public Component GetComponentInChildren(Type type)
		{
			return Collect<Component>(true, false, false).Find(type.IsInstanceOfType);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Collect<T>(true, false, false).ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Collect<T>(true, includeInactive, false).ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			results.AddRange(Collect<T>(true, includeInactive, false));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Collect<Component>(true, includeInactive, false).FindAll(type.IsInstanceOfType).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			T[] a = GetComponentsInParent<T>(false);
			return a.Length > 0 ? a[0] : default;
		}

		public Component GetComponentInParent(Type type)
		{
			return Array.Find(GetComponentsInParent<Component>(false), type.IsInstanceOfType);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (Transform t = m_transform; t is not null; t = t.m_parent)
			{
				if (includeInactive || t.m_go.activeInHierarchy)
				{
					list.AddRange(t.m_go.Collect<T>(false, false, true));
				}
			}
			return list.ToArray();
		}

		internal List<T> Collect<T>(bool children, bool includeInactive, bool self)
		{
			var list = new List<T>();
			if (self || includeInactive || activeInHierarchy)
			{
				Collect(list, children, includeInactive);
			}
			return list;
		}

		void Collect<T>(List<T> list, bool children, bool includeInactive)
		{
			foreach (Component c in m_components)
			{
				if (c is T t && !c.m_destroyed)
				{
					list.Add(t);
				}
			}
			if (children)
			{
				foreach (Transform ch in m_transform.m_children)
				{
					if (includeInactive || ch.m_go.m_active)
					{
						ch.m_go.Collect(list, true, includeInactive);
					}
				}
			}
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Messages.Send(new List<GameObject> { this }, methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var gos = new List<GameObject>();
			for (Transform t = m_transform; t is not null; t = t.m_parent)
			{
				gos.Add(t.m_go);
			}
			Messages.Send(gos, methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var gos = new List<GameObject>();
			Gather(gos, true);
			Messages.Send(gos, methodName, parameter, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		internal void Gather(List<GameObject> gos, bool activeOnly)
		{
			gos.Add(this);
			foreach (Transform ch in m_transform.m_children)
			{
				if (!activeOnly || ch.m_go.m_active)
				{
					ch.m_go.Gather(gos, activeOnly);
				}
			}
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in Engine.AllLive())
				{
					if (go.m_name == name)
					{
						return go;
					}
				}
				return null;
			}
			bool rooted = name[0] == '/';
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Engine.AllLive())
			{
				if (go.m_name == first && (!rooted || go.m_transform.m_parent == null))
				{
					Transform t = slash < 0 ? go.m_transform : go.m_transform.Find(path.Substring(slash + 1));
					if (t is not null && t.m_go.activeInHierarchy)
					{
						return t.m_go;
					}
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.AllLive())
			{
				if (go.tag == tag)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.AllLive())
			{
				if (go.tag == tag)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}
	}
}
