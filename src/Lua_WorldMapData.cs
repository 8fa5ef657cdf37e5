using System;
using SLua;

// SLua binder of WorldMapData: registers its public members by reflection.
public class Lua_WorldMapData : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(WorldMapData), "WorldMapData");
	}
}
