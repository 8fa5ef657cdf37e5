using System;
using SLua;

// SLua binder of WorldMapBaseQuad: registers its public members by reflection.
public class Lua_WorldMapBaseQuad : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(WorldMapBaseQuad), "WorldMapBaseQuad");
	}
}
