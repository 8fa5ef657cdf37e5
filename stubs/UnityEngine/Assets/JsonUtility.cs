// Stand-in for Unity's UnityEngine.JsonUtility (engine not rebuilt): public and [SerializeField] fields, nested [Serializable] types, lists/arrays, vectors as {"x":..}.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
			{
				return "";
			}
			using (var ms = new MemoryStream())
			{
				using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					WriteObject(w, obj, 0);
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			// Any type is created here, MonoBehaviour and ScriptableObject included, through a
			// parameterless constructor or as an uninitialized object, whereas Unity's FromJson
			// throws an ArgumentException for those types and only FromJsonOverwrite accepts them.
			object inst = SerialReader.Create(type);
			FromJsonOverwrite(json, inst);
			return inst;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null)
			{
				return;
			}
			using (JsonDocument doc = JsonDocument.Parse(json, SerialReader.Options))
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object)
				{
					throw new ArgumentException("JSON parse error: the root must be an object.");
				}
				new SerialReader { onlySerialized = true }.ReadInto(objectToOverwrite, doc.RootElement);
			}
		}

		static bool Supported(Type t)
		{
			if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && Supported(t.GetElementType());
			}
			if (t.IsGenericType)
			{
				return t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>) && Supported(t.GetGenericArguments()[0]);
			}
			return !t.IsInterface && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && (t.IsSerializable || (t.IsValueType && t.Assembly == typeof(JsonUtility).Assembly));
		}

		static void WriteObject(Utf8JsonWriter w, object obj, int depth)
		{
			(obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
			w.WriteStartObject();
			foreach (FieldInfo f in SerialReader.SerializedFields(obj.GetType()))
			{
				if (Supported(f.FieldType))
				{
					w.WritePropertyName(f.Name);
					WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
				}
			}
			w.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
		{
			if (typeof(Object).IsAssignableFrom(t))
			{
				w.WriteStartObject();
				w.WriteNumber("instanceID", v is Object o && o != null ? o.GetInstanceID() : 0);
				w.WriteEndObject();
			}
			else if (t == typeof(string))
			{
				w.WriteStringValue((string)v ?? "");
			}
			else if (t == typeof(bool))
			{
				w.WriteBooleanValue((bool)v);
			}
			else if (t == typeof(float))
			{
				w.WriteNumberValue((float)v);
			}
			else if (t == typeof(double))
			{
				w.WriteNumberValue((double)v);
			}
			else if (t == typeof(ulong))
			{
				w.WriteNumberValue((ulong)v);
			}
			else if (t.IsPrimitive || t.IsEnum)
			{
				w.WriteNumberValue(Convert.ToInt64(v));
			}
			else if (t.IsArray || typeof(IList).IsAssignableFrom(t))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				w.WriteStartArray();
				if (v != null)
				{
					foreach (object x in (IList)v)
					{
						WriteValue(w, x, et, depth);
					}
				}
				w.WriteEndArray();
			}
			else if (v == null && depth > 7)
			{
				w.WriteStartObject();
				w.WriteEndObject();
			}
			else
			{
				WriteObject(w, v ?? SerialReader.Create(t), depth);
			}
		}
	}
}
