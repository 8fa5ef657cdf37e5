// Stand-in for Unity's script messaging (engine not rebuilt): finds Awake/Update/... and SendMessage targets by name, cached per type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Looks up script messages by name through reflection over the type and its bases below
	/// MonoBehaviour, and caches each result, misses included. Invoke fills a missing value-type
	/// argument with its default and logs exceptions instead of rethrowing them. It also starts a
	/// returned enumerator as a coroutine when the object is active. ComponentTypes resolves a type
	/// name, first as a full name and then as a short name of an Object subtype.
	/// </summary>
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		// argCount -1: any; otherwise a method with that many parameters is preferred, one with fewer (up to one) also fits.
		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			lock (cache)
			{
				if (cache.TryGetValue(key, out MethodInfo found))
				{
					return found;
				}
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				{
					var ms = t.GetMethods(Flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= Math.Max(argCount, 1)).ToList();
					found = ms.FirstOrDefault(m => m.GetParameters().Length == Math.Max(argCount, 0)) ?? ms.FirstOrDefault();
					if (found != null)
					{
						break;
					}
				}
				cache[key] = found;
				return found;
			}
		}

		// A two-parameter message gets its arguments as an object[] in arg.
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, int argCount = 0)
		{
			MethodInfo m = Find(mb.GetType(), name, argCount);
			if (m == null || m.GetParameters().Length != argCount)
			{
				return false;
			}
			Invoke(mb, m, arg);
			return true;
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try
			{
				object[] args = m.GetParameters().Length == 2 ? (object[])arg : null;
				if (m.GetParameters().Length == 1)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					args = new[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
				}
				object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (r is System.Collections.IEnumerator e && mb && mb.m_go != null && mb.m_go.activeInHierarchy)
				{
					mb.StartCoroutine(e);
				}
				return r;
			}
			catch (Exception e)
			{
				Debug.LogException(e, mb);
				return null;
			}
		}

		internal static void Send(List<GameObject> gos, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in gos)
			{
				if (go.m_destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_components.ToArray())
				{
					if (c is MonoBehaviour mb && !mb.m_destroyed)
					{
						MethodInfo m = Find(mb.GetType(), name, value != null ? 1 : 0);
						if (m != null)
						{
							received = true;
							Invoke(mb, m, value);
						}
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}
	}

	internal static class ComponentTypes
	{
		static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();
		static bool loadedRefs;

		internal static Type Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			lock (cache)
			{
				if (cache.TryGetValue(name, out Type t) && t != null)
				{
					return t;
				}
				if (!loadedRefs)
				{
					loadedRefs = true;
					foreach (AssemblyName n in (Assembly.GetEntryAssembly()?.GetReferencedAssemblies() ?? new AssemblyName[0]).Append(new AssemblyName("Assembly-CSharp")))
					{
						try
						{
							Assembly.Load(n);
						}
						catch (Exception)
						{
						}
					}
				}
				Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
				foreach (Assembly a in asms)
				{
					t = a.GetType(name, false);
					if (t != null)
					{
						break;
					}
				}
				if (t == null)
				{
					foreach (Assembly a in asms)
					{
						Type[] types;
						try
						{
							types = a.GetTypes();
						}
						catch (ReflectionTypeLoadException e)
						{
							types = e.Types.Where(x => x != null).ToArray();
						}
						t = types.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
						if (t != null)
						{
							break;
						}
					}
				}
				cache[name] = t;
				return t;
			}
		}
	}
}
