// Stand-in for SLua's LuaObject: the helpers binder classes call (type tables, members, pushing and checking values).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using KeraLua;
using LuaInterface;

namespace SLua
{
	public partial class LuaObject
	{
		static readonly Dictionary<string, Type> typeNames = new Dictionary<string, Type>();

		public static int error(IntPtr l, Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			var L = LuaState.K(l);
			L.PushBoolean(false);
			L.PushString(e.Message);
			return 2;
		}

		internal static int ok(IntPtr l, object v)
		{
			pushValue(l, true);
			pushValue(l, v);
			return 2;
		}

		public static object checkSelf(IntPtr l)
		{
			var L = LuaState.K(l);
			object o;
			int id = LuaState.udId(L, 1);
			if (id == 0 || !LuaState.get(l).objs.TryGetValue(id, out o))
				throw new Exception("expect self, but get " + L.TypeName(1));
			return o;
		}

		// Leaves the type table (at the dotted global path), its static table and its instance table.
		public static void getTypeTable(IntPtr l, string name)
		{
			var L = LuaState.K(l);
			pushPath(L, name);
			L.NewTable();
			L.NewTable();
			LuaState.get(l).pendingName = name;
		}

		public static void getEnumTable(IntPtr l, string name)
		{
			pushPath(LuaState.K(l), name);
		}

		static void pushPath(Lua L, string name)
		{
			L.PushGlobalTable();
			foreach (var part in name.Split('.'))
			{
				L.PushString(part);
				if (L.RawGet(-2) != LuaType.Table)
				{
					L.Pop(1);
					L.NewTable();
					L.PushString(part);
					L.PushCopy(-2);
					L.RawSet(-4);
				}
				L.Remove(-2);
			}
		}

		// A name ending in "_s" is static (the suffix dropped), any other an instance member.
		public static void addMember(IntPtr l, LuaCSFunction f)
		{
			string n = f.Method.Name;
			bool st = n.EndsWith("_s");
			addMember(l, st ? n.Substring(0, n.Length - 2) : n, f, !st);
		}

		public static void addMember(IntPtr l, string name, LuaCSFunction f, bool instance)
		{
			var L = LuaState.K(l);
			L.PushString(name);
			pushFunction(l, f);
			L.RawSet(instance ? -3 : -4);
		}

		public static void addMember(IntPtr l, string name, LuaCSFunction get, LuaCSFunction set, bool instance)
		{
			var L = LuaState.K(l);
			L.PushString(name);
			L.CreateTable(2, 0);
			if (get != null)
			{
				pushFunction(l, get);
				L.RawSetInteger(-2, 1);
			}
			if (set != null)
			{
				pushFunction(l, set);
				L.RawSetInteger(-2, 2);
			}
			L.RawSet(instance ? -3 : -4);
		}

		public static void addMember(IntPtr l, int v, string name)
		{
			var L = LuaState.K(l);
			L.PushString(name);
			L.PushInteger(v);
			L.RawSet(-3);
		}

		// Pushes f wrapped by the Lua-side checker: results come back, or (false, msg) is raised from Lua.
		public static void pushFunction(IntPtr l, LuaCSFunction f)
		{
			var L = LuaState.K(l);
			var st = LuaState.get(l);
			L.RawGetInteger(LuaRegistry.Index, st.wrapRef);
			L.PushCFunction(st.Keep(x =>
			{
				try
				{
					return f(x);
				}
				catch (Exception e)
				{
					return error(x, e);
				}
			}));
			if (L.PCall(1, 1, 0) != LuaStatus.OK)
				throw new Exception(L.ToString(-1, false));
		}

		public static void createTypeMetatable(IntPtr l, LuaCSFunction con, Type self)
		{
			createTypeMetatable(l, con, self, null);
		}

		// Closes the three tables of getTypeTable; the constructor becomes __call (its arguments from index 2).
		public static void createTypeMetatable(IntPtr l, LuaCSFunction con, Type self, Type parent)
		{
			var L = LuaState.K(l);
			var st = LuaState.get(l);
			L.RawGetInteger(LuaRegistry.Index, st.finishRef);
			L.PushCopy(-4);
			L.PushCopy(-4);
			L.PushCopy(-4);
			if (con != null)
				pushFunction(l, con);
			else
				L.PushNil();
			string name = st.pendingName ?? self.FullName;
			L.PushString(name);
			if (L.PCall(5, 0, 0) != LuaStatus.OK)
				throw new Exception(L.ToString(-1, false));
			IntPtr table = L.ToPointer(-3);
			L.PushCopy(-1);
			int iref = L.Ref(LuaRegistry.Index);
			L.PushCopy(-2);
			int sref = L.Ref(LuaRegistry.Index);
			L.Pop(3);
			st.pendingName = null;
			st.register(self, parent, iref, sref, table, name);
		}

		public static void pushValue(IntPtr l, object o)
		{
			push(LuaState.K(l), o);
		}

		public static void pushObject(IntPtr l, object o)
		{
			var L = LuaState.K(l);
			if (o == null)
				L.PushNil();
			else
				LuaState.get(l).pushObject(L, o);
		}

		public static void pushEnum(IntPtr l, int e)
		{
			LuaState.K(l).PushInteger(e);
		}

		internal static void push(Lua L, object o)
		{
			switch (o)
			{
				case null:
					L.PushNil();
					return;
				case bool b:
					L.PushBoolean(b);
					return;
				case string s:
					L.PushString(s);
					return;
				case LuaVar v:
					v.push(L);
					return;
				case UnityEngine.Object u when u == null:
					L.PushNil();
					return;
				case double d:
					L.PushNumber(d);
					return;
				case float f:
					L.PushNumber(f);
					return;
				case decimal m:
					L.PushNumber((double)m);
					return;
				case ulong u:
					L.PushInteger(unchecked((long)u));
					return;
				case Enum e:
					L.PushInteger(Convert.ToInt64(e));
					return;
			}
			if (isNumeric(o.GetType()))
				L.PushInteger(Convert.ToInt64(o));
			else
				LuaState.get(L.Handle).pushObject(L, o);
		}

		static bool isNumeric(Type t)
		{
			var tc = Type.GetTypeCode(t);
			return tc >= TypeCode.Char && tc <= TypeCode.Decimal;
		}

		// Lua value -> C#: numbers give double, tables LuaTable, functions LuaFunction, userdata its object.
		internal static object toObject(Lua L, int i)
		{
			switch (L.Type(i))
			{
				case LuaType.Boolean:
					return L.ToBoolean(i);
				case LuaType.Number:
					return L.ToNumber(i);
				case LuaType.String:
					return L.ToString(i, false);
				case LuaType.Table:
					return new LuaTable(LuaState.get(L.Handle), refOf(L, i), L.ToPointer(i));
				case LuaType.Function:
					return new LuaFunction(LuaState.get(L.Handle), refOf(L, i));
				case LuaType.UserData:
					object o;
					int id = LuaState.udId(L, i);
					return id != 0 && LuaState.get(L.Handle).objs.TryGetValue(id, out o) ? o : null;
			}
			return null;
		}

		static int refOf(Lua L, int i)
		{
			L.PushCopy(i);
			return L.Ref(LuaRegistry.Index);
		}

		// Lua value -> a C# type as SLua converted: numbers truncated for integers, bool strict, nil for classes.
		internal static object toType(Lua L, int i, Type t)
		{
			if (t.IsByRef)
				t = t.GetElementType();
			var lt = L.Type(i);
			Type tt;
			if (lt <= LuaType.Nil)
			{
				if (t.IsValueType && Nullable.GetUnderlyingType(t) == null)
					throw bad(L, i, t);
				return null;
			}
			t = Nullable.GetUnderlyingType(t) ?? t;
			if (t == typeof(object))
				return toObject(L, i);
			if (isNumeric(t) && (lt == LuaType.Number || lt == LuaType.String && L.IsNumber(i)))
			{
				if (L.IsInteger(i))
					return t.IsEnum ? Enum.ToObject(t, L.ToInteger(i)) : Convert.ChangeType(L.ToInteger(i), t);
				double d = L.ToNumber(i);
				if (t == typeof(double) || t == typeof(float) || t == typeof(decimal))
					return Convert.ChangeType(d, t);
				return t.IsEnum ? Enum.ToObject(t, (long)d) : Convert.ChangeType(Math.Truncate(d), t);
			}
			switch (lt)
			{
				case LuaType.Boolean:
					if (t == typeof(bool))
						return L.ToBoolean(i);
					break;
				case LuaType.String:
				case LuaType.Number:
					if (t == typeof(string))
					{
						L.PushCopy(i);
						string s = L.ToString(-1, false);
						L.Pop(1);
						return s;
					}
					if (t.IsEnum)
						return Enum.Parse(t, L.ToString(i, false));
					if (t == typeof(Type))
						return LuaState.get(L.Handle).luaNames.TryGetValue(L.ToString(i, false), out tt) ? tt : findType(L.ToString(i, false));
					break;
				case LuaType.Function:
					if (t == typeof(LuaFunction))
						return toObject(L, i);
					if (typeof(Delegate).IsAssignableFrom(t))
						return LuaDelegation.make(L, i, t);
					break;
				case LuaType.Table:
					if (t == typeof(LuaTable))
						return toObject(L, i);
					if (t.IsArray)
						return toArray(L, i, t.GetElementType());
					if (t == typeof(Type) && LuaState.get(L.Handle).typeTables.TryGetValue(L.ToPointer(i), out tt))
						return tt;
					if (t.IsValueType && !t.IsPrimitive)
						return toStruct(L, i, t);
					break;
				case LuaType.UserData:
					object o = toObject(L, i);
					if (t.IsInstanceOfType(o))
						return o;
					break;
			}
			throw bad(L, i, t);
		}

		static Exception bad(Lua L, int i, Type t)
		{
			object o = L.Type(i) == LuaType.UserData ? toObject(L, i) : null;
			return new Exception("bad argument #" + i + " (" + t.Name + " expected, got " + (o != null ? o.GetType().Name : L.TypeName(i)) + ")");
		}

		static Array toArray(Lua L, int i, Type et)
		{
			i = L.AbsIndex(i);
			int n = (int)L.RawLen(i);
			var a = Array.CreateInstance(et, n);
			for (int k = 0; k < n; k++)
			{
				L.RawGetInteger(i, k + 1);
				a.SetValue(toType(L, -1, et), k);
				L.Pop(1);
			}
			return a;
		}

		// A struct from a table of field values, e.g. {x=1, y=2, z=3} for a Vector3.
		static object toStruct(Lua L, int i, Type t)
		{
			i = L.AbsIndex(i);
			object o = Activator.CreateInstance(t);
			L.PushNil();
			while (L.Next(i))
			{
				string k = L.Type(-2) == LuaType.String ? L.ToString(-2, false) : null;
				FieldInfo f = k != null ? t.GetField(k) : null;
				PropertyInfo p = k != null && f == null ? t.GetProperty(k) : null;
				if (f != null)
					f.SetValue(o, toType(L, -1, f.FieldType));
				else if (p != null && p.CanWrite)
					p.SetValue(o, toType(L, -1, p.PropertyType));
				L.Pop(1);
			}
			return o;
		}

		internal static Type findType(string name)
		{
			Type t = null;
			if (name == null || typeNames.TryGetValue(name, out t))
				return t;
			var all = AppDomain.CurrentDomain.GetAssemblies();
			foreach (var a in all)
				if ((t = a.GetType(name)) != null)
					break;
			if (t == null)
				foreach (var a in all)
				{
					try
					{
						t = Array.Find(a.GetTypes(), x => x.Name == name);
					}
					catch
					{
					}
					if (t != null)
						break;
				}
			return typeNames[name] = t;
		}

		public static bool checkType<T>(IntPtr l, int p, out T v)
		{
			v = (T)toType(LuaState.K(l), p, typeof(T));
			return true;
		}

		public static bool checkValueType<T>(IntPtr l, int p, out T v) where T : struct
		{
			return checkType(l, p, out v);
		}

		public static bool checkEnum<T>(IntPtr l, int p, out T v)
		{
			return checkType(l, p, out v);
		}

		public static bool checkArray<T>(IntPtr l, int p, out T[] v)
		{
			return checkType(l, p, out v);
		}

		// True when the arguments from..total fit the types (object anything, nil any class, number any
		// numeric or enum, function any delegate, userdata its type or a subclass).
		public static bool matchType(IntPtr l, int total, int from, params Type[] types)
		{
			if (total - from + 1 != types.Length)
				return false;
			var L = LuaState.K(l);
			for (int k = 0; k < types.Length; k++)
				if (score(L, from + k, types[k]) == 0)
					return false;
			return true;
		}

		// 0: no match, 1: loose, 2: good, 3: exact.
		internal static int score(Lua L, int i, Type t)
		{
			if (t.IsByRef)
				t = t.GetElementType();
			if (t == typeof(object))
				return 1;
			t = Nullable.GetUnderlyingType(t) ?? t;
			bool del = typeof(Delegate).IsAssignableFrom(t);
			switch (L.Type(i))
			{
				case LuaType.None:
				case LuaType.Nil:
					return t.IsValueType ? 0 : 1;
				case LuaType.Number:
					if (t.IsEnum)
						return 2;
					if (!isNumeric(t))
						return t == typeof(string) ? 1 : 0;
					if (t == typeof(float) || t == typeof(double) || t == typeof(decimal))
						return L.IsInteger(i) ? 2 : 3;
					return L.IsInteger(i) ? 3 : 1;
				case LuaType.String:
					return t == typeof(string) ? 3 : t.IsEnum || t == typeof(Type) ? 1 : 0;
				case LuaType.Boolean:
					return t == typeof(bool) ? 3 : 0;
				case LuaType.Function:
					return t == typeof(LuaFunction) || del ? 2 : 0;
				case LuaType.Table:
					if (t == typeof(LuaTable))
						return 3;
					return t.IsArray || del || t == typeof(Type) || t.IsValueType && !t.IsPrimitive && !t.IsEnum ? 1 : 0;
				case LuaType.UserData:
					object o = toObject(L, i);
					return o == null ? 0 : o.GetType() == t ? 3 : t.IsInstanceOfType(o) ? 2 : 0;
			}
			return 0;
		}

		// Numeric index on a userdata holding an array or list (0-based, as in C#).
		internal static int index(IntPtr l, bool set)
		{
			var L = LuaState.K(l);
			var list = checkSelf(l) as IList;
			if (list == null)
				throw new Exception("index of a non-list object");
			int k = (int)toType(L, 2, typeof(int));
			if (!set)
				return ok(l, list[k]);
			Type et = list.GetType().IsArray ? list.GetType().GetElementType() : list.GetType().IsGenericType ? list.GetType().GetGenericArguments()[0] : typeof(object);
			list[k] = toType(L, 3, et);
			pushValue(l, true);
			return 1;
		}

		internal static int len(IntPtr l)
		{
			object o = checkSelf(l);
			if (o is ICollection c)
				return ok(l, c.Count);
			throw new Exception("length of a non-collection object");
		}
	}
}
