// Stand-in for the project's modified SimpleJSON (JSON, JSONNode, JSONClass, JSONArray): real JSON parsing and writing.
// src sees these types without `using SimpleJSON` through the global using in src/Namespaces.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public virtual JSONNode this[string key] { get { return null; } set { } }
		public virtual JSONNode this[int index] { get { return null; } set { } }
		public virtual string Value { get { return ""; } }
		public virtual bool isString { get { return false; } }
		public virtual bool isBool { get { return false; } }
		public virtual bool isInt { get { return false; } }
		public virtual bool isLong { get { return false; } }
		public JSONClass AsObject { get { return this as JSONClass; } }
		public JSONArray AsArray { get { return this as JSONArray; } }

		public double AsDouble
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, Inv, out d) ? d : 0;
			}
		}
		public float AsFloat { get { return (float)AsDouble; } }
		public long AsLong
		{
			get
			{
				long v;
				return long.TryParse(Value, NumberStyles.Integer, Inv, out v) ? v : (long)AsDouble;
			}
		}
		public int AsInt
		{
			get
			{
				int v;
				// Text that is not a whole number falls back to the double value cut toward zero
				// here, so "3.7" gives 3; classic SimpleJSON gives 0 whenever int.TryParse fails.
				return int.TryParse(Value, NumberStyles.Integer, Inv, out v) ? v : (int)AsDouble;
			}
		}
		public bool AsBool
		{
			get
			{
				bool b;
				// Text that bool.TryParse rejects counts as true here only if it reads as a
				// non-zero number, so "yes" gives false; classic SimpleJSON gives true for any
				// non-empty text it cannot parse as a bool.
				return bool.TryParse(Value, out b) ? b : AsDouble != 0;
			}
		}

		public virtual void Add(JSONNode item)
		{
		}

		public static implicit operator JSONNode(string s) { return new JSONData(s, JSONData.Kind.String); }
		public static implicit operator JSONNode(bool b) { return new JSONData(b ? "true" : "false", JSONData.Kind.Bool); }
		public static implicit operator JSONNode(int n) { return new JSONData(n.ToString(Inv), JSONData.Kind.Number); }
		public static implicit operator JSONNode(long n) { return new JSONData(n.ToString(Inv), JSONData.Kind.Number); }
		public static implicit operator JSONNode(float n) { return Number(n.ToString(Inv), float.IsFinite(n)); }
		public static implicit operator JSONNode(double n) { return Number(n.ToString(Inv), double.IsFinite(n)); }
		public static explicit operator string(JSONNode n) { return n == null ? null : n.Value; }

		static JSONNode Number(string text, bool finite)
		{
			return new JSONData(text, finite ? JSONData.Kind.Number : JSONData.Kind.String);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal abstract void Write(StringBuilder sb);

		internal static void Write(StringBuilder sb, JSONNode node)
		{
			if (node == null)
			{
				sb.Append("null");
			}
			else
			{
				node.Write(sb);
			}
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
						{
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			sb.Append('"');
		}
	}

	// A leaf: a string, a number (its JSON text), true/false or null.
	public class JSONData : JSONNode
	{
		public enum Kind { String, Number, Bool, Null }

		readonly string _text;
		readonly Kind _kind;

		public JSONData(string text, Kind kind)
		{
			_text = text ?? "";
			_kind = kind;
		}

		public override string Value { get { return _text; } }
		public override bool isString { get { return _kind == Kind.String; } }
		public override bool isBool { get { return _kind == Kind.Bool; } }
		public override bool isInt { get { int v; return _kind == Kind.Number && int.TryParse(_text, NumberStyles.Integer, CultureInfo.InvariantCulture, out v); } }
		public override bool isLong { get { long v; return _kind == Kind.Number && long.TryParse(_text, NumberStyles.Integer, CultureInfo.InvariantCulture, out v); } }

		internal override void Write(StringBuilder sb)
		{
			if (_kind == Kind.String)
			{
				WriteString(sb, _text);
			}
			else
			{
				// Numbers, booleans and null are written bare here, so 5 comes out as 5; classic
				// SimpleJSON writes every leaf in quotes, so 5 comes out as "5".
				sb.Append(_text);
			}
		}
	}

	public class JSONClass : JSONNode
	{
		readonly OrderedDictionary<string, JSONNode> _items = new OrderedDictionary<string, JSONNode>();

		public IEnumerable<string> keys { get { return _items.Keys; } }

		/// <summary>
		/// A missing key gives null in this stub. Classic SimpleJSON instead returns a placeholder
		/// node that compares equal to null but has a Value of "", so node["a"].Value throws here
		/// where it reads "" there.
		/// </summary>
		public override JSONNode this[string key]
		{
			get
			{
				JSONNode n;
				return _items.TryGetValue(key, out n) ? n : null;
			}
			set { _items[key] = value; }
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> kv in _items)
			{
				if (!first)
				{
					sb.Append(',');
				}
				first = false;
				WriteString(sb, kv.Key);
				sb.Append(':');
				Write(sb, kv.Value);
			}
			sb.Append('}');
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> _items = new List<JSONNode>();

		public int Count { get { return _items.Count; } }

		public override JSONNode this[int index]
		{
			// An index out of range gives null here, where classic SimpleJSON returns a
			// placeholder node that equals null yet still reads as "" and 0.
			get { return index >= 0 && index < _items.Count ? _items[index] : null; }
			set
			{
				if (index >= 0 && index < _items.Count)
				{
					_items[index] = value;
				}
				else
				{
					_items.Add(value);
				}
			}
		}

		public override void Add(JSONNode item)
		{
			_items.Add(item);
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < _items.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				Write(sb, _items[i]);
			}
			sb.Append(']');
		}
	}

	public static class JSON
	{
		// Returns null when the text is not JSON.
		public static JSONNode Parse(string text)
		{
			if (text == null)
			{
				return null;
			}
			try
			{
				int pos = 0;
				JSONNode node = ParseValue(text, ref pos);
				SkipSpace(text, ref pos);
				return pos == text.Length ? node : null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		static void SkipSpace(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos]))
			{
				pos++;
			}
		}

		static void Expect(string s, ref int pos, char c)
		{
			SkipSpace(s, ref pos);
			if (s[pos] != c)
			{
				throw new FormatException("JSON: '" + c + "' expected at " + pos);
			}
			pos++;
		}

		static JSONNode ParseValue(string s, ref int pos)
		{
			SkipSpace(s, ref pos);
			char c = s[pos];
			if (c == '{')
			{
				JSONClass obj = new JSONClass();
				pos++;
				SkipSpace(s, ref pos);
				if (s[pos] == '}')
				{
					pos++;
					return obj;
				}
				while (true)
				{
					SkipSpace(s, ref pos);
					if (s[pos] != '"')
					{
						throw new FormatException("JSON: key expected at " + pos);
					}
					string key = ParseString(s, ref pos);
					Expect(s, ref pos, ':');
					obj[key] = ParseValue(s, ref pos);
					SkipSpace(s, ref pos);
					if (s[pos++] == '}')
					{
						return obj;
					}
					if (s[pos - 1] != ',')
					{
						throw new FormatException("JSON: ',' or '}' expected at " + (pos - 1));
					}
				}
			}
			if (c == '[')
			{
				JSONArray arr = new JSONArray();
				pos++;
				SkipSpace(s, ref pos);
				if (s[pos] == ']')
				{
					pos++;
					return arr;
				}
				while (true)
				{
					arr.Add(ParseValue(s, ref pos));
					SkipSpace(s, ref pos);
					if (s[pos++] == ']')
					{
						return arr;
					}
					if (s[pos - 1] != ',')
					{
						throw new FormatException("JSON: ',' or ']' expected at " + (pos - 1));
					}
				}
			}
			if (c == '"')
			{
				return new JSONData(ParseString(s, ref pos), JSONData.Kind.String);
			}
			int start = pos;
			while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '-' || s[pos] == '+' || s[pos] == '.'))
			{
				pos++;
			}
			string word = s.Substring(start, pos - start);
			double d;
			if (word == "true" || word == "false")
			{
				return new JSONData(word, JSONData.Kind.Bool);
			}
			if (word == "null")
			{
				return new JSONData(word, JSONData.Kind.Null);
			}
			if (word.Length > 0 && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				return new JSONData(word, JSONData.Kind.Number);
			}
			throw new FormatException("JSON: value expected at " + start);
		}

		static string ParseString(string s, ref int pos)
		{
			StringBuilder sb = new StringBuilder();
			pos++;
			while (true)
			{
				char c = s[pos++];
				if (c == '"')
				{
					return sb.ToString();
				}
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				c = s[pos++];
				switch (c)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
						pos += 4;
						break;
					default: sb.Append(c); break;
				}
			}
		}
	}
}
