// Stand-in for SLua's LuaVar, LuaTable and LuaFunction: C# handles on Lua values (registry references).
using System;
using System.Collections;
using System.Collections.Generic;
using KeraLua;

namespace SLua
{
	public abstract class LuaVar : IDisposable
	{
		internal LuaState state;
		internal int valueref;

		internal LuaVar(LuaState s, int r)
		{
			state = s;
			valueref = r;
		}

		~LuaVar()
		{
			if (valueref != 0)
				state.freed.Enqueue(valueref);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		public void Dispose(bool disposeNow)
		{
			state.unref(valueref);
			valueref = 0;
			GC.SuppressFinalize(this);
		}

		internal void push(Lua L)
		{
			L.RawGetInteger(LuaRegistry.Index, valueref);
		}

		internal Lua lua
		{
			get
			{
				if (state.closed)
					throw new ObjectDisposedException("LuaState");
				state.drain();
				return state.L;
			}
		}
	}

	public class LuaTable : LuaVar, IEnumerable<LuaTable.TablePair>
	{
		public struct TablePair
		{
			public object key;
			public object value;
		}

		// When set, Equals and GetHashCode compare the Lua table itself, not this handle.
		public bool customCompare;
		readonly IntPtr ptr;

		public LuaTable(LuaState s) : base(s, 0)
		{
			s.L.NewTable();
			ptr = s.L.ToPointer(-1);
			valueref = s.L.Ref(LuaRegistry.Index);
		}

		internal LuaTable(LuaState s, int r, IntPtr p) : base(s, r)
		{
			ptr = p;
		}

		public object this[object key]
		{
			get
			{
				return access(state.getRef, key, null, 1);
			}
			set
			{
				access(state.setRef, key, value, 0);
			}
		}

		object access(int fn, object key, object value, int nres)
		{
			var L = lua;
			int top = L.GetTop();
			L.RawGetInteger(LuaRegistry.Index, fn);
			push(L);
			LuaObject.push(L, key);
			LuaObject.push(L, value);
			if (L.PCall(3, nres, 0) != LuaStatus.OK)
			{
				string e = L.ToString(-1, false);
				L.SetTop(top);
				throw new Exception(e);
			}
			object r = nres > 0 ? LuaObject.toObject(L, -1) : null;
			L.SetTop(top);
			return r;
		}

		public int length()
		{
			var L = lua;
			push(L);
			int n = (int)L.RawLen(-1);
			L.Pop(1);
			return n;
		}

		public IEnumerator<TablePair> GetEnumerator()
		{
			var L = lua;
			var list = new List<TablePair>();
			push(L);
			L.PushNil();
			while (L.Next(-2))
			{
				list.Add(new TablePair { key = LuaObject.toObject(L, -2), value = LuaObject.toObject(L, -1) });
				L.Pop(1);
			}
			L.Pop(1);
			return list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override bool Equals(object o)
		{
			return customCompare && o is LuaTable t ? t.ptr == ptr : ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return customCompare ? ptr.GetHashCode() : base.GetHashCode();
		}
	}

	public class LuaFunction : LuaVar
	{
		internal LuaFunction(LuaState s, int r) : base(s, r)
		{
		}

		// Returns the first result (an object[] for several, null for none); a Lua error is logged and gives null.
		public object call(params object[] args)
		{
			var L = lua;
			int top = L.GetTop();
			args = args ?? new object[] { null };
			L.CheckStack(args.Length + 2);
			L.RawGetInteger(LuaRegistry.Index, state.tbRef);
			push(L);
			foreach (var a in args)
				LuaObject.push(L, a);
			return state.pcall(top, args.Length);
		}

		// Used by delegates made from this function: the first result converted to the delegate's return type.
		internal object invoke(Type ret, object[] args)
		{
			object r = call(args);
			if (r is object[] a)
				r = a[0];
			if (ret == typeof(void))
				return null;
			if (r == null)
				return ret.IsValueType ? Activator.CreateInstance(ret) : null;
			if (ret.IsInstanceOfType(r))
				return r;
			if (ret.IsEnum)
				return Enum.ToObject(ret, Convert.ToInt64(Math.Truncate(Convert.ToDouble(r))));
			if (r is double d && ret != typeof(float) && ret != typeof(double) && ret != typeof(decimal))
				r = Math.Truncate(d);
			return Convert.ChangeType(r, ret);
		}
	}
}
