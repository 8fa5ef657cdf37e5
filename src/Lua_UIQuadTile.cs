using System;
using SLua;

// SLua binder of UIQuadTile: registers its public members by reflection.
public class Lua_UIQuadTile : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIQuadTile), "UIQuadTile");
	}
}
