// Stand-in for SLua's generated binder code: one reflection-based registration of a whole .NET type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LuaInterface;

namespace SLua
{
	public partial class LuaObject
	{
		static readonly Dictionary<string, string> ops = new Dictionary<string, string>
		{
			{ "op_Addition", "__add" }, { "op_Subtraction", "__sub" }, { "op_Multiply", "__mul" }, { "op_Division", "__div" },
			{ "op_UnaryNegation", "__unm" }, { "op_Equality", "__eq" }, { "op_LessThan", "__lt" }, { "op_LessThanOrEqual", "__le" },
		};

		// Registers t under luaName (default: its full name, nested types with '.', a generic one in the style of
		// SLua's binder names, e.g. System.Collections.Generic.List_1_SiegeArmyBehaviorBase): public constructors (as
		// __call), methods (overloads chosen by the Lua arguments; out/ref values returned after the result),
		// properties, fields, indexers (as get_Item/set_Item), events, delegate members ({"+=", f} / {"-=", f}), operators as metamethods; an enum
		// becomes a table of its values. Members of base types that are not registered yet are included, and the
		// nearest registered base type becomes the parent.
		public static void reflect(IntPtr l, Type t, string luaName = null)
		{
			luaName = luaName ?? nameOf(t);
			var L = LuaState.K(l);
			var st = LuaState.get(l);
			if (t.IsEnum)
			{
				getEnumTable(l, luaName);
				foreach (var v in Enum.GetValues(t))
				{
					L.PushString(Enum.GetName(t, v));
					L.PushInteger(Convert.ToInt64(v));
					L.RawSet(-3);
				}
				L.Pop(1);
				return;
			}
			getTypeTable(l, luaName);
			var chain = new List<Type>();
			for (var b = t; b != null && (b == t || !st.types.ContainsKey(b)); b = b.BaseType)
				chain.Add(b);
			const BindingFlags F = BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static;
			var seen = new HashSet<string>();
			var methods = new Dictionary<string, List<MethodBase>>();
			foreach (var b in chain)
			{
				foreach (var p in b.GetProperties(F))
				{
					MethodInfo g = p.GetGetMethod(), s = p.GetSetMethod();
					bool stc = (g ?? s).IsStatic;
					if (p.GetIndexParameters().Length == 0 && seen.Add((stc ? "s:" : "i:") + p.Name))
						addMember(l, p.Name, g == null ? null : getter(p.GetValue, stc), s == null ? null : setter(p.PropertyType, p.SetValue, p.GetValue, stc), !stc);
				}
				foreach (var f in b.GetFields(F))
					if (seen.Add((f.IsStatic ? "s:" : "i:") + f.Name))
						addMember(l, f.Name, getter(f.GetValue, f.IsStatic), f.IsInitOnly || f.IsLiteral ? null : setter(f.FieldType, f.SetValue, f.GetValue, f.IsStatic), !f.IsStatic);
				foreach (var e in b.GetEvents(F))
				{
					bool stc = e.AddMethod.IsStatic;
					if (seen.Add((stc ? "s:" : "i:") + e.Name))
						addMember(l, e.Name, null, x =>
						{
							object self = stc ? null : checkSelf(x), d;
							if (LuaDelegation.check(LuaState.K(x), 2, e.EventHandlerType, out d) == 2)
								e.RemoveEventHandler(self, (Delegate)d);
							else
								e.AddEventHandler(self, (Delegate)d);
							pushValue(x, true);
							return 1;
						}, !stc);
				}
				foreach (var m in b.GetMethods(F))
				{
					if (m.IsGenericMethodDefinition || m.IsSpecialName && !ops.ContainsKey(m.Name) && m.Name != "get_Item" && m.Name != "set_Item")
						continue;
					string key = (m.IsStatic ? "s:" : "i:") + m.Name;
					List<MethodBase> list;
					if (!methods.TryGetValue(key, out list))
						methods[key] = list = new List<MethodBase>();
					list.Add(m);
				}
			}
			foreach (var kv in methods)
			{
				string name = kv.Key.Substring(2), meta;
				bool stc = kv.Key[0] == 's';
				var inv = invoker(kv.Value.ToArray(), !stc, null);
				if (ops.TryGetValue(name, out meta))
					addMember(l, meta, meta == "__unm" ? x =>
					{
						LuaState.K(x).SetTop(1);
						return inv(x);
					} : inv, true);
				else if (!seen.Contains(kv.Key))
					addMember(l, name, inv, !stc);
			}
			// A delegate is called from Lua as a function: its Invoke, the arguments converted as for any method.
			if (t.IsSubclassOf(typeof(MulticastDelegate)))
				addMember(l, "__call", invoker(new MethodBase[] { t.GetMethod("Invoke") }, true, null), true);
			var cs = t.IsAbstract ? new ConstructorInfo[0] : t.GetConstructors();
			createTypeMetatable(l, cs.Length > 0 || t.IsValueType ? invoker(cs, false, t) : null, t, chain[chain.Count - 1].BaseType);
		}

		static string nameOf(Type t)
		{
			if (!t.IsGenericType)
				return t.FullName.Replace('+', '.');
			return t.GetGenericTypeDefinition().FullName.Replace('+', '.').Replace('`', '_') + "_" + string.Join("_", t.GetGenericArguments().Select(a => nameOf(a).Replace('.', '_')));
		}

		static LuaCSFunction getter(Func<object, object> get, bool stc)
		{
			return l => ok(l, get(stc ? null : checkSelf(l)));
		}

		static LuaCSFunction setter(Type type, Action<object, object> set, Func<object, object> get, bool stc)
		{
			return l =>
			{
				var L = LuaState.K(l);
				object self = stc ? null : checkSelf(l), v;
				if (typeof(Delegate).IsAssignableFrom(type))
				{
					int op = LuaDelegation.check(L, 2, type, out v);
					if (op == 1)
						v = Delegate.Combine((Delegate)get(self), (Delegate)v);
					else if (op == 2)
						v = Delegate.Remove((Delegate)get(self), (Delegate)v);
				}
				else
					v = toType(L, 2, type);
				set(self, v);
				pushValue(l, true);
				return 1;
			};
		}

		// One Lua function for a method group (or the constructors when ctor is set): picks the overload whose
		// parameters fit the Lua arguments best (self at 1 for instance methods, the type table at 1 for ctors).
		static LuaCSFunction invoker(MethodBase[] ms, bool inst, Type ctor)
		{
			var sigs = ms.Select(m => m.GetParameters()).ToArray();
			return l =>
			{
				var L = LuaState.K(l);
				int from = inst || ctor != null ? 2 : 1, n = L.GetTop() - from + 1, best = -1, bestScore = -1;
				for (int k = 0; k < ms.Length; k++)
				{
					int sc = fit(L, sigs[k], from, n);
					if (sc > bestScore)
					{
						best = k;
						bestScore = sc;
					}
				}
				if (best < 0 && ctor != null && ctor.IsValueType && n == 0)
					return ok(l, Activator.CreateInstance(ctor));
				if (best < 0)
					throw new Exception("no overload of " + (ctor != null ? ctor.Name : ms[0].Name) + " takes these " + n + " arguments");
				var ps = sigs[best];
				var a = new object[ps.Length];
				for (int k = 0, j = 0; k < ps.Length; k++)
				{
					var p = ps[k];
					if (p.IsOut)
						continue;
					if (k == ps.Length - 1 && p.IsDefined(typeof(ParamArrayAttribute)))
					{
						var et = p.ParameterType.GetElementType();
						var arr = Array.CreateInstance(et, Math.Max(0, n - j));
						for (int q = 0; j < n; j++, q++)
							arr.SetValue(toType(L, from + j, et), q);
						a[k] = arr;
					}
					else if (j < n)
						a[k] = toType(L, from + j++, p.ParameterType);
					else
						a[k] = !p.HasDefaultValue ? Type.Missing : p.ParameterType.IsEnum && p.DefaultValue != null ? Enum.ToObject(p.ParameterType, p.DefaultValue) : p.DefaultValue;
				}
				object r = ctor != null ? ((ConstructorInfo)ms[best]).Invoke(a) : ms[best].Invoke(inst ? checkSelf(l) : null, a);
				pushValue(l, true);
				int c = 1;
				if (ctor != null || ((MethodInfo)ms[best]).ReturnType != typeof(void))
				{
					pushValue(l, r);
					c++;
				}
				foreach (var p in ps)
					if (p.ParameterType.IsByRef)
					{
						pushValue(l, a[p.Position]);
						c++;
					}
				return c;
			};
		}

		// -1 when the Lua arguments from..from+n-1 can't fill ps (out parameters take none), else a fit score.
		static int fit(KeraLua.Lua L, ParameterInfo[] ps, int from, int n)
		{
			int sc = 0, j = 0;
			for (int k = 0; k < ps.Length; k++)
			{
				var p = ps[k];
				if (p.IsOut)
					continue;
				if (k == ps.Length - 1 && p.IsDefined(typeof(ParamArrayAttribute)))
				{
					for (var et = p.ParameterType.GetElementType(); j < n; j++)
					{
						int s = score(L, from + j, et);
						if (s == 0)
							return -1;
						sc += s;
					}
					return sc;
				}
				if (j >= n)
				{
					if (!p.IsOptional)
						return -1;
					continue;
				}
				int s2 = score(L, from + j++, p.ParameterType);
				if (s2 == 0)
					return -1;
				sc += s2;
			}
			return j < n ? -1 : sc;
		}
	}
}
