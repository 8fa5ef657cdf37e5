// Stand-in for Unity's serialized-field reading (engine not rebuilt): turns JSON values into field values for the prefab loader and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	internal class SerialReader
	{
		public const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		public static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		// JsonUtility reads only serialized fields; the prefab loader reads any field, then a property setter.
		public bool onlySerialized;
		// Resolves {"$ref"}, {"$asset"} and string values of UnityEngine.Object fields; null means "not supported here".
		public Func<JsonElement, Type, object> resolveObject;

		public static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
			{
				return false;
			}
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		public static List<FieldInfo> SerializedFields(Type t)
		{
			var list = new List<FieldInfo>();
			var chain = new List<Type>();
			for (; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				chain.Insert(0, t);
			}
			foreach (Type c in chain)
			{
				foreach (FieldInfo f in c.GetFields(Inst))
				{
					if (IsSerialized(f))
					{
						list.Add(f);
					}
				}
			}
			return list;
		}

		public static object Create(Type t)
		{
			if (t.IsValueType)
			{
				return Activator.CreateInstance(t);
			}
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}

		public void ReadInto(object target, JsonElement obj)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in obj.EnumerateObject())
			{
				FieldInfo f = FindField(type, p.Name);
				if (f != null)
				{
					f.SetValue(target, Read(p.Value, f.FieldType, f.GetValue(target)));
					continue;
				}
				if (onlySerialized)
				{
					continue;
				}
				PropertyInfo prop = FindProperty(type, p.Name);
				if (prop != null)
				{
					object cur = prop.CanRead && prop.GetIndexParameters().Length == 0 ? prop.GetValue(target) : null;
					prop.SetValue(target, Read(p.Value, prop.PropertyType, cur));
				}
				else
				{
					Debug.LogWarning("No field or property '" + p.Name + "' on " + type.Name);
				}
			}
			(target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
		}

		FieldInfo FindField(Type t, string name)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Inst);
				if (f != null && !f.IsStatic && (!onlySerialized || IsSerialized(f)))
				{
					return f;
				}
			}
			return null;
		}

		static PropertyInfo FindProperty(Type t, string name)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, Inst);
				if (p != null && p.SetMethod != null)
				{
					return p;
				}
			}
			return null;
		}

		public object Read(JsonElement e, Type t, object existing = null)
		{
			JsonValueKind k = e.ValueKind;
			if (k == JsonValueKind.Null)
			{
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			}
			if (Nullable.GetUnderlyingType(t) != null)
			{
				t = Nullable.GetUnderlyingType(t);
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (resolveObject == null)
				{
					return existing;
				}
				bool special = k == JsonValueKind.String || (k == JsonValueKind.Object && (e.TryGetProperty("$ref", out _) || e.TryGetProperty("$asset", out _)));
				if (special || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
				{
					return resolveObject(e, t);
				}
			}
			if (t == typeof(string))
			{
				return k == JsonValueKind.String ? e.GetString() : e.GetRawText();
			}
			if (t.IsEnum)
			{
				return k == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
			}
			if (t == typeof(bool))
			{
				return k == JsonValueKind.True || (k == JsonValueKind.Number && e.GetDouble() != 0) || (k == JsonValueKind.String && bool.Parse(e.GetString()));
			}
			if (t.IsPrimitive || t == typeof(decimal))
			{
				if (k == JsonValueKind.String)
				{
					return Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture);
				}
				if (k == JsonValueKind.True || k == JsonValueKind.False)
				{
					return Convert.ChangeType(k == JsonValueKind.True ? 1 : 0, t);
				}
				object n = e.TryGetInt64(out long l) ? l : e.GetDouble();
				return Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
			}
			if (t == typeof(object))
			{
				return Natural(e);
			}
			if (k == JsonValueKind.Array)
			{
				return ReadArray(e, t, existing);
			}
			if (k == JsonValueKind.Object)
			{
				object inst = existing ?? Create(t);
				ReadInto(inst, e);
				return inst;
			}
			return existing;
		}

		object ReadArray(JsonElement e, Type t, object existing)
		{
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				Array a = Array.CreateInstance(et, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray())
				{
					a.SetValue(Read(x, et), i++);
				}
				return a;
			}
			if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
			{
				Type et = t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in e.EnumerateArray())
				{
					list.Add(Read(x, et));
				}
				return list;
			}
			// Unity's JsonUtility writes and reads these types only in the object form, such as
			// {"x":1,"y":2}. Here that object form goes through ReadInto like any struct, and this
			// array form is accepted as well.
			if (t.IsValueType)
			{
				// Vectors, quaternions, colours and rects as number arrays: the constructor with as many numeric parameters.
				int n = e.GetArrayLength();
				foreach (ConstructorInfo c in t.GetConstructors())
				{
					ParameterInfo[] ps = c.GetParameters();
					if (ps.Length != n || !Array.TrueForAll(ps, p => p.ParameterType.IsPrimitive))
					{
						continue;
					}
					var args = new object[n];
					int i = 0;
					foreach (JsonElement x in e.EnumerateArray())
					{
						args[i] = Read(x, ps[i].ParameterType);
						i++;
					}
					return c.Invoke(args);
				}
			}
			Debug.LogWarning("Cannot read a JSON array into " + t.Name);
			return existing;
		}

		public static object Natural(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement x in e.EnumerateArray())
					{
						list.Add(Natural(x));
					}
					return list;
				case JsonValueKind.Object:
					var d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						d[p.Name] = Natural(p.Value);
					}
					return d;
			}
			return null;
		}
	}
}
