// Stand-in for SLua's LuaSvr: creates the LuaState, runs the [LuaBinder] lists and starts scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SLua
{
	public class LuaSvr
	{
		public LuaState luaState;

		public LuaSvr()
		{
			luaState = new LuaState();
		}

		// Calls every reg of the binder lists found in loaded assemblies, by LuaBinder order, reporting 0..100.
		public void init(Action<int> tick, Action complete)
		{
			var list = new List<Action<IntPtr>>();
			var asms = AppDomain.CurrentDomain.GetAssemblies().Where(a => a == typeof(LuaSvr).Assembly || a.GetReferencedAssemblies().Any(n => n.Name == "SLua"));
			var binders = asms.SelectMany(a =>
			{
				try
				{
					return a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					return e.Types.Where(t => t != null).ToArray();
				}
			}).Select(t => (t, a: t.GetCustomAttribute<LuaBinderAttribute>(false))).Where(x => x.a != null).OrderBy(x => x.a.order);
			foreach (var (t, _) in binders)
				if (t.GetMethod("GetBindList", BindingFlags.Public | BindingFlags.Static)?.Invoke(null, null) is Action<IntPtr>[] a)
					list.AddRange(a);
			var L = luaState.L;
			tick?.Invoke(0);
			for (int k = 0; k < list.Count; k++)
			{
				int top = L.GetTop();
				try
				{
					list[k](luaState.handle);
				}
				catch (Exception e)
				{
					LuaState.logError("lua bind " + list[k].Method.DeclaringType + ": " + e.Message);
				}
				L.SetTop(top);
				tick?.Invoke((k + 1) * 100 / list.Count);
			}
			if (list.Count == 0)
				tick?.Invoke(100);
			luaState.linkAll();
			complete?.Invoke();
		}

		// Runs a script through the loader and returns what it returns (null on error, which is logged).
		public object start(string main)
		{
			return luaState.doFile(main);
		}
	}
}
