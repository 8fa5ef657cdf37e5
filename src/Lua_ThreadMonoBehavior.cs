using System;
using SLua;

// SLua binder of ThreadMonoBehavior: registers its public members by reflection.
public class Lua_ThreadMonoBehavior : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(ThreadMonoBehavior), "ThreadMonoBehavior");
	}
}
