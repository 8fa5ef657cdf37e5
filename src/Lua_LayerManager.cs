using System;
using SLua;

// SLua binder of LayerManager: registers its public members by reflection.
public class Lua_LayerManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(LayerManager), "LayerManager");
	}
}
