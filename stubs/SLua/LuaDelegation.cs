// Stand-in for SLua's LuaDelegation: C# delegates of any signature that call a Lua function.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using KeraLua;

namespace SLua
{
	public class LuaDelegation : LuaObject
	{
		static readonly Dictionary<Type, Func<LuaFunction, Delegate>> factories = new Dictionary<Type, Func<LuaFunction, Delegate>>();

		// A function or nil gives op 0 (replace); a table {"+=", f} op 1 (add), {"-=", f} op 2 (remove).
		public static int checkDelegate<T>(IntPtr l, int p, out T d)
		{
			object o;
			int op = check(LuaState.K(l), p, typeof(T), out o);
			d = (T)o;
			return op;
		}

		internal static int check(Lua L, int p, Type t, out object d)
		{
			if (L.Type(p) != LuaType.Table)
			{
				d = toType(L, p, t);
				return 0;
			}
			L.RawGetInteger(p, 1);
			string s = L.ToString(-1, false);
			L.Pop(1);
			int op = s == "+=" ? 1 : s == "-=" ? 2 : throw new Exception("a delegate table must be {'+=', f} or {'-=', f}");
			L.RawGetInteger(p, 2);
			d = toType(L, -1, t);
			L.Pop(1);
			return op;
		}

		// The same Lua function gives the same delegate while that delegate lives, so "-=" finds it.
		internal static Delegate make(Lua L, int i, Type t)
		{
			var st = LuaState.get(L.Handle);
			var key = (L.ToPointer(i), t);
			Delegate d;
			WeakReference<Delegate> w;
			if (st.delegates.TryGetValue(key, out w) && w.TryGetTarget(out d))
				return d;
			Func<LuaFunction, Delegate> f;
			if (!factories.TryGetValue(t, out f))
			{
				var inv = t.GetMethod("Invoke");
				var fp = Expression.Parameter(typeof(LuaFunction));
				var ps = inv.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
				Expression body = Expression.Call(fp, typeof(LuaFunction).GetMethod("invoke", BindingFlags.NonPublic | BindingFlags.Instance),
					Expression.Constant(inv.ReturnType), Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
				if (inv.ReturnType != typeof(void))
					body = Expression.Convert(body, inv.ReturnType);
				f = factories[t] = Expression.Lambda<Func<LuaFunction, Delegate>>(Expression.Lambda(t, body, ps), fp).Compile();
			}
			if (st.delegates.Count > 256 && st.delegates.Count % 256 == 0)
				foreach (var k in st.delegates.Where(x => !x.Value.TryGetTarget(out _)).Select(x => x.Key).ToList())
					st.delegates.Remove(k);
			d = f((LuaFunction)toObject(L, i));
			st.delegates[key] = new WeakReference<Delegate>(d);
			return d;
		}
	}
}
